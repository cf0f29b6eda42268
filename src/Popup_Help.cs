/*
 * The help popup opened when a run starts. It scales in over 0.3 s, and OnOpened starts a
 * coroutine that pauses the game 0.3 s later. Close unpauses before the base close runs. OnClosed
 * turns off character key input and has GameManager run waitAndEnableInput(0.2f). StartButton
 * closes the popup with no animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_Help : EX2D_GUIController {
	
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
		// The coroutine runs on this popup's own object, so it stops if that object is deactivated
		// before the wait ends.
		StartCoroutine(waitAndPause(0.3f));
		base.OnOpened();
	}
	
	IEnumerator waitAndPause(float waitSec){
		yield return new WaitForSeconds(waitSec);
		GameManager.GetInstance().setPause(true);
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
		CharacterMotion.isKeyEnabled = false;
		// The re-enable coroutine runs on GameManager rather than on this popup, so it keeps going
		// after the popup closes. Key input stays off until it finishes.
		GameManager.GetInstance().StartCoroutine(GameManager.waitAndEnableInput(0.2f));
		base.OnClosed();
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ){
		switch( iButton.name ){
		case "StartButton":
			Close("None");
			break;
		default:
			break;
		}
	}
	
	private void PrepareHelp()
	{
	}
}
