/*
 * The pause popup used during a run. Pause starts when OnOpened runs, and Close unpauses before
 * closing. Resume or Close gives input back to the game UI and closes with the scale tween.
 * Back2Title locks both this popup and the game UI, sets Popup_Common to its title-return type and
 * opens it, leaving this popup underneath.
 */
using UnityEngine;

public class Popup_Pause : EX2D_GUIController {
	
	public override void Open(string animationName){
		base.Open(animationName);
	}
	public override void Close(string animationName)
	{
		GameManager.GetInstance().setPause(false);
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings(){
	}
	
	protected override void PlayOpenAnimation(string animationName){
		base.PlayOpenAnimation(animationName);
		
		this.gameObject.transform.localPosition = Vector3.zero;
		
		if (animationName.Equals ("Default")) {
			this.gameObject.transform.localScale = new Vector3(0,0,1);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1,1,1)
				, "time", 0.3f
				, "looptype", iTween.LoopType.none
				, "easetype", iTween.EaseType.easeInExpo
				, "oncompletetarget", this.gameObject
				, "oncomplete", "OnOpened"
				));
		}
	}
	
	public override void OnOpened(){
		// Pause starts when OnOpened runs. Under "Default" that happens when the scale tween ends,
		// so play continues during the 0.3 s tween.
		GameManager.GetInstance().setPause(true);
		base.OnOpened();
	}
	
	protected override void PlayCloseAnimation(string animationName){
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals ("Default")) {
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0,0,0)
				, "time", 0.3f
				, "looptype", iTween.LoopType.none
				, "easetype", iTween.EaseType.easeOutExpo
				, "oncompletetarget", this.gameObject
				, "oncomplete", "OnClosed"
				));
		}
	}
	
	public override void OnClosed(){
		base.OnClosed();
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ){
		switch( iButton.name ){
		case "ResumeButton":
		case "CloseButton":
			ControllerEnabled = false;
			GUIManager.GetGameUI ().ControllerEnabled = true;
			Close("Default");
			break;
		case "Back2TitleButton":
			ControllerEnabled = false;
			GUIManager.GetGameUI().ControllerEnabled = false;
			// menuType is set before Open so that the popup's text, mode and button handling all
			// follow the title-return path.
			GUIManager.GetPopup("Popup_Common").GetComponent<Popup_Common>().menuType = Popup_Common.CommonMenuType.BACK2TITLE;
			GUIManager.GetPopup("Popup_Common").Open("Default");
			break;
		default:
			break;
		}
	}
	
	private void PrepareHelp()
	{
	}
}
