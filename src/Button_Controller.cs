/*
 * Turns a release of the first touch, or of the left mouse button, over this object's collider
 * into a SendMessage of callBackMethod on callBackObject. The component itself is passed as the
 * argument. CheckTouch runs every frame, reduces the input to a TouchPhase, and raycasts from
 * GUICamera only on Ended.
 */
using UnityEngine;

public class Button_Controller : MonoBehaviour {
	
	public Camera GUICamera;
	public LayerMask GUILayerMask;
	public GameObject callBackObject;
	public string callBackMethod;
	
	protected Vector3 mBeginInputPosition;
	protected Vector3 mPrevInputPosition;
	protected string mBeginInputButton;
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	
		CheckTouch();	
	}
	
	protected void CheckTouch(){
		Vector3 inputPosition;
		// Canceled stands for no input this frame, and the switch ignores it.
		TouchPhase touchPhase = TouchPhase.Canceled;
		
		if(Input.touchCount > 0){
			inputPosition = Input.GetTouch(0).position;
			touchPhase = Input.GetTouch(0).phase;	
		}
		else {
			if(Input.GetMouseButtonDown(0)){
				touchPhase = TouchPhase.Began;
				mPrevInputPosition = Input.mousePosition;
			}

			if(Input.GetMouseButtonUp(0)){
				touchPhase = TouchPhase.Ended;
			}

			// Any change in mouse position turns the phase into Moved, even with no button held.
			// In that frame it also wins over Ended.
			if(mPrevInputPosition != Input.mousePosition){
				touchPhase = TouchPhase.Moved;
			}
			inputPosition = Input.mousePosition;	
		}
		
		switch (touchPhase) {
			case TouchPhase.Began:
				break;
			case TouchPhase.Moved:
				mPrevInputPosition = inputPosition;
				break;
			case TouchPhase.Ended:
			{
				Ray ray = GUICamera.ScreenPointToRay(inputPosition);  
				RaycastHit hit;
				// The ray reaches 1000 units and hits only colliders on GUILayerMask layers.
				if (Physics.Raycast (ray, out hit, 1000, GUILayerMask.value) ){
					GameObject hittedObj = hit.collider.gameObject;
					
					// Only where the release lands matters; where the press began is not checked.
					if (hittedObj != null && hittedObj == this.gameObject) {
						callBackObject.SendMessage(callBackMethod, this);
					}
				}
				break;
			}	
		}
	}
}
