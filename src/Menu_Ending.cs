/*
 * Ending screen for one of three endings, chosen with setEnding before Open, because Open reads
 * the choice immediately. Opening disables the game HUD and shows the chosen ending's image and
 * message. It also unloads the game through GameManager 1.5 s later. After the open tween, the
 * dead end takes input right away, while the other two endings scroll their message for 50 s and
 * enable input only when the scroll ends. The button then opens Menu_GameOverAndClear.
 */
using UnityEngine;
using System.Collections;

public class Menu_Ending : EX2D_GUIController
{
	public GameObject button;
	public exSprite[] endingImgs;
	public GameObject[] endingMsgs;

	private Vector3 tmpVec = Vector3.one;

	/// <summary>
	/// Each value equals the index of its image and its message in endingImgs and endingMsgs.
	/// </summary>
	public enum endingType{ deadEnd = 0, normalEnd = 1, trueEnd = 2}

	public endingType currentEndingType = endingType.deadEnd;
	
	public override void Open(string animationName)
	{
		base.Open(animationName);
		GUIManager.GetGameUI().ControllerEnabled = false;

		activateEnding();
        // The unload runs 1.5 s after opening, while the ending is already showing.
        StartCoroutine(destroyAllGameMainObjects(1.5f));
	}


    private IEnumerator destroyAllGameMainObjects(float waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        GameManager.GetInstance().unloadAll();
        Debug.Log("*******11 " + ControllerEnabled);
    }
	
	public override void Close(string animationName)
	{
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		
		this.gameObject.transform.localPosition = Vector3.zero;
		
		
		if (animationName.Equals("Default"))
		{
			this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			iTween.ScaleTo(this.gameObject, 
			               iTween.Hash( "scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f,
			            "looptype", iTween.LoopType.none, 
			            "easetype", iTween.EaseType.easeInExpo,
			            "oncompletetarget", this.gameObject,
			            "oncomplete", "OnOpened"));
		}
	}
	
	public override void OnOpened()
	{
		base.OnOpened();

		// Both scrolling messages are reset to y -300 on every open, so a repeat open scrolls from
		// the same start.
		endingMsgs[1].gameObject.transform.localPosition = new Vector3(-150, -300, -10);
		endingMsgs[2].gameObject.transform.localPosition = new Vector3(-150, -300, -10);

		// Input starts off, and only the dead end turns it back on here.
		ControllerEnabled = false;

		if(this.currentEndingType == endingType.deadEnd){
			ControllerEnabled = true;
		}

		if(currentEndingType == endingType.normalEnd){
            // Moves in local space at a linear pace from -300 to 1268 over 50 s, about 31 units
            // per second. iTween calls enableControll by its name string when the move ends.
            iTween.MoveTo(endingMsgs[1].gameObject, iTween.Hash("position", new Vector3(-150, 1268,-10), "time", 50.0f,
						        "looptype", iTween.LoopType.none,  "easetype", iTween.EaseType.linear,
                                "islocal", true,
                                "oncompletetarget", this.gameObject,
                    "oncomplete", "enableControll"));



		}else if(currentEndingType == endingType.trueEnd){
            iTween.MoveTo(endingMsgs[2].gameObject, iTween.Hash("position", new Vector3(-150, 1236.145f, -10), "time", 50.0f,
						        "looptype", iTween.LoopType.none,  "easetype", iTween.EaseType.linear,
                                "islocal", true,
                                "oncompletetarget", this.gameObject,
                    "oncomplete", "enableControll"));


		}

        Debug.Log("*******2 " + ControllerEnabled);

	}

    /// <summary>
    /// Reached only through iTween's oncomplete name string, so the name must stay as it is.
    /// </summary>
    private void enableControll()
    {
        ControllerEnabled = true;
        Debug.Log("*******3 " + ControllerEnabled);
    }
	
	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals("Default"))
		{
			iTween.ScaleTo(this.gameObject, 
			               iTween.Hash( "scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f,
			            "looptype", iTween.LoopType.none, 
			            "easetype", iTween.EaseType.easeOutExpo,
			            "oncompletetarget", this.gameObject,
			            "oncomplete", "OnClosed"));
		}
	}
	
	public override void OnClosed()
	{
		base.OnClosed();
		GUIManager.GetGameUI().ControllerEnabled = true;
	}
	
	protected override void OnUpdateSub()
    {
    }

	public void setEnding(endingType ending){
		currentEndingType = ending;
	}

	private void activateEnding(){
		// Each ending activates the image and message at its own index and deactivates the other
		// two. Any value other than deadEnd or normalEnd falls through to the true-end layout.
		if(this.currentEndingType == endingType.deadEnd){
			endingImgs[0].gameObject.SetActive(true);
			endingImgs[1].gameObject.SetActive(false);
			endingImgs[2].gameObject.SetActive(false);

			endingMsgs[0].gameObject.SetActive(true);
			endingMsgs[1].gameObject.SetActive(false);
			endingMsgs[2].gameObject.SetActive(false);

			return;
		}else if(this.currentEndingType == endingType.normalEnd){
			endingImgs[0].gameObject.SetActive(false);
			endingImgs[1].gameObject.SetActive(true);
			endingImgs[2].gameObject.SetActive(false);
			
			endingMsgs[0].gameObject.SetActive(false);
			endingMsgs[1].gameObject.SetActive(true);
			endingMsgs[2].gameObject.SetActive(false);

			return;
		}

		endingImgs[0].gameObject.SetActive(false);
		endingImgs[1].gameObject.SetActive(false);
		endingImgs[2].gameObject.SetActive(true);
		
		endingMsgs[0].gameObject.SetActive(false);
		endingMsgs[1].gameObject.SetActive(false);
		endingMsgs[2].gameObject.SetActive(true);
	}

    public override void OnButtonPressed(EX2D_Button iButton)
    {
		if(iButton.name == "Button"){
			if(this.currentEndingType == endingType.deadEnd){
				// Input is turned off and menuType is set before Menu_GameOverAndClear opens with
				// no animation.
				ControllerEnabled = false;

				GUIManager.GetMenu("Menu_GameOverAndClear").GetComponent<Menu_GameOverAndClear>().menuType = Menu_GameOverAndClear.GameOverOrClearType.GAMEOVER;
				GUIManager.Open("Menu_GameOverAndClear", "None");

			}else{
				ControllerEnabled = false;

				GUIManager.GetMenu("Menu_GameOverAndClear").GetComponent<Menu_GameOverAndClear>().menuType = Menu_GameOverAndClear.GameOverOrClearType.GAMEOVER;
				GUIManager.Open("Menu_GameOverAndClear", "None");
			}
		}
    }

}
//end of class
