/*
 * Base class for a touch- or mouse-driven GUI panel. While ControllerEnabled is set and
 * GameManager is in enabledMode, each frame runs CheckTouch and then the OnUpdateSub hook. A
 * button fires only if the press began and ended on EX2D_Buttons with the same name, and
 * OnTouchEnded returned true. Open and Close with "None" switch state at once. Any other name goes
 * through PlayOpenAnimation or PlayCloseAnimation, and the state stays Opening or Closing until
 * OnOpened or OnClosed is called.
 */
using UnityEngine;

public class EX2D_GUIController : MonoBehaviour {
	
	public Camera GUICamera;
	public LayerMask GUILayerMask;
	
	protected Object payloadObject = null;
	
	public enum State{
		Idle	= 0,
		Opening	= 1,
		Opened	= 2,
		Closing = 3,
		Closed	= 4,
	};
	
	/// <summary>
	/// Starts Closed, and GetState exposes it.
	/// </summary>
	private State currentState = State.Closed;
	
	protected Vector3 mBeginInputPosition;
	protected Vector3 mPrevInputPosition;
	protected string mBeginInputButton;
	
	public bool ControllerEnabled = true;	
	
	/// <summary>
	/// CheckTouch returns at once unless GameManager's current mode equals this value.
	/// </summary>
	public GameManager.Mode enabledMode = GameManager.Mode.Menu;
	
	public State GetState() {
		return currentState;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(!ControllerEnabled) {
			return;
		}
		
		CheckTouch();
		OnUpdateSub();
	}
	//-----------------------------------------------------
	protected void CheckTouch() {
		
		if(GameManager.GetCurrentMode() != enabledMode){
			return;
		}
		
		Vector3 inputPosition;
		// Canceled stands for no input, and the switch ignores it.
		TouchPhase touchPhase = TouchPhase.Canceled;

        if (Input.touchCount > 0) {
            inputPosition = Input.GetTouch(0).position;
            touchPhase = Input.GetTouch(0).phase;
        }
        else {
            if (Input.GetMouseButtonDown(0)) {
                touchPhase = TouchPhase.Began;
                mPrevInputPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0)) {
                touchPhase = TouchPhase.Ended;
            }

            // Any change in mouse position turns the phase into Moved, even with no button held.
            // In that frame it also wins over Ended.
            if (mPrevInputPosition != Input.mousePosition) {
                touchPhase = TouchPhase.Moved;
            }
            inputPosition = Input.mousePosition;
        }	
		
		switch (touchPhase) {
		case TouchPhase.Began:
			mBeginInputPosition = inputPosition;
		
			// Cleared first so a press off any button cannot match a button at release.
			mBeginInputButton = string.Empty;
		
			Ray ray = GUICamera.ScreenPointToRay(inputPosition);  
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 1000, GUILayerMask.value) ){
				// Only the name is stored, so two buttons with the same name count as the same
				// press.
				EX2D_Button button = hit.collider.gameObject.GetComponent<EX2D_Button>();
				if (button != null) {
					mBeginInputButton = button.name;	
				}
			}
			OnTouchBegan();
			break;
		case TouchPhase.Moved:
			mPrevInputPosition = inputPosition;
			OnTouchMoved();
			break;
		case TouchPhase.Ended:
		{
			// A subclass can return false here to swallow the release.
			bool processed = OnTouchEnded();
			if(processed)
			{
				Ray ray2 = GUICamera.ScreenPointToRay(inputPosition);  
				RaycastHit hit2;
				if (Physics.Raycast (ray2, out hit2, 1000, GUILayerMask.value) ){
					EX2D_Button button = hit2.collider.gameObject.GetComponent<EX2D_Button>();
					// Example: pressing "OK" and releasing on "Cancel" fires nothing.
					if (button != null && button.name == this.mBeginInputButton) {
						button.InvokeCallBack();
					}
				}
			}
			break;
		}
		}
	}
	
	private void CheckTransition() {
		switch(currentState) {
		case State.Opening:
			break;
		
		case State.Closing:
			break;
		
		default:
			break;
		}
	}
	
	//-----------------------------------------------------
	public virtual void Open(string animationName) {
		// Activates the panel and all its children before the localized strings are assigned.
		gameObject.SetActiveRecursively(true);
		
		AssignLocalizedStrings();
		
		// "None" skips animation: it resets scale and position, marks Opened, re-enables input and
		// then runs OnOpened.
		if(animationName.Equals("None"))
		{
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			
			currentState = State.Opened;
			
			ControllerEnabled = true;
			OnOpened();
			return;
		}
		
		PlayOpenAnimation(animationName);
	}
	
	public virtual void Open(string animationName, Object payload) {
		payloadObject = payload;
		Open(animationName);
	}
	
	public virtual void Close(string animationName) {
		// A payload stored by the two-argument Open is destroyed on every Close, animated or not.
		if(payloadObject != null){
			Destroy(payloadObject);
			payloadObject = null;
		}
		
		if(animationName.Equals("None"))
		{
			currentState = State.Closed;
			
			// Input is turned off before OnClosed runs and before the panel is deactivated.
			ControllerEnabled = false;
			
			OnClosed();
			
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		PlayCloseAnimation(animationName);
	}
	//-----------------------------------------------------
	protected virtual void AssignLocalizedStrings() {
	}

	/// <summary>
	/// Only marks Opening. An override has to run its animation and then call OnOpened, or the
	/// state stays Opening.
	/// </summary>
	protected virtual void PlayOpenAnimation(string animationName) {
		currentState = State.Opening;
	}
	
	protected virtual void PlayCloseAnimation(string animationName) {
		currentState = State.Closing;
	}
	
	/// <summary>
	/// Resets position but not scale, unlike the "None" branch of Open.
	/// </summary>
	public virtual void OnOpened()
	{
		currentState = State.Opened;
		
		gameObject.transform.localPosition = Vector3.zero;
		
		ControllerEnabled = true;
	}
	
	public virtual void OnClosed()
	{
		currentState = State.Closed;
		
		ControllerEnabled = false;
		
		gameObject.SetActiveRecursively(false);
	}
	
	// processe button pressed event
	public virtual void OnButtonPressed (EX2D_Button iButton) {
	
	}
	
	protected virtual void OnUpdateSub(){
	
	}
	
	/// <summary>
	/// Of the three touch hooks, CheckTouch uses only the result of OnTouchEnded.
	/// </summary>
	protected virtual bool OnTouchBegan() {
		return true;
	}

	protected virtual bool OnTouchMoved() {
		return true;
	}

	protected virtual bool OnTouchEnded() {
		return true;
	}
}
