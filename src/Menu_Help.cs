/*
 * Help menu that leads either back to the title screen or to the Menu_Control page for one help
 * topic. Opening disables the game UI controller and finishing the close re-enables it. The iTween
 * scale animations call OnOpened and OnClosed when they end. Each topic button sets Menu_Control's
 * type before opening it, so one menu serves all four topics.
 */
using UnityEngine;


public class Menu_Help : EX2D_GUIController {
	
	/////////////////////////////////////////////////////////////////////
	// Objects & UI Contents
	/////////////////////////////////////////////////////////////////////

	public GameObject button;

	
	/////////////////////////////////////////////////////////////////////
	// Initializations
	/////////////////////////////////////////////////////////////////////
   public override void Open(string animationName)
  {
	  base.Open(animationName);
	   GUIManager.GetGameUI().ControllerEnabled = false;
	}
	
	public override void Close(string animationName)
   {
	  base.Close(animationName);
   }
   
   /////////////////////////////////////////////////////////////////////
	// MAIN-ROUTINES
	/////////////////////////////////////////////////////////////////////
   
   override protected void AssignLocalizedStrings(){
	  
	   
	}
   
   override protected void PlayOpenAnimation(string animationName){
        base.PlayOpenAnimation(animationName);
		this.gameObject.transform.localPosition = Vector3.zero;
		// Only the "Default" animation scales from zero to full size and then calls OnOpened; any
		// other name just recenters the panel, and nothing here calls OnOpened.
		if(animationName.Equals("Default")){
			this.gameObject.transform.localScale = new Vector3(0f,0f,1f);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, 
										 "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
		}
   }
	
	override public void OnOpened(){
	   base.OnOpened();
	}
	
	override protected void PlayCloseAnimation(string animationName){
        base.PlayCloseAnimation(animationName);
		if( animationName.Equals("Default")){
			// Shrinks to zero over 0.3 seconds and then calls OnClosed; for any other animation
			// name, nothing here triggers OnClosed.
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f,0f,0f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, 
							"oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
					
		}
   }
	
	override public void OnClosed(){
		base.OnClosed();
		// Runs whenever this menu finishes closing, including when it closes to open Menu_Control.
		GUIManager.GetGameUI().ControllerEnabled = true;
	}

	override protected void OnUpdateSub()
   {
   }

	override public void OnButtonPressed(EX2D_Button iButton)
   {
	   if(iButton.name == "BackButton"){
			// Each branch clears this menu's ControllerEnabled before opening the next menu and
			// closing this one.
			ControllerEnabled = false;
			GUIManager.Open("Menu_Title", "None");
			Close("Default");
	   }
	   else if(iButton.name == "ControlButton"){
			ControllerEnabled = false;
			// The type must be set on the existing Menu_Control component before Open; the four
			// topic buttons open the same menu and differ only in this value.
			GUIManager.GetMenu("Menu_Control").GetComponent<Menu_Control>().type = Menu_Control.HelpType.CONTROL;
			GUIManager.Open("Menu_Control", "None");
			Close("Default");                	   
	   }
	   else if(iButton.name == "SpAttackButton"){
			ControllerEnabled = false;
			GUIManager.GetMenu("Menu_Control").GetComponent<Menu_Control>().type = Menu_Control.HelpType.SP_ATTACK;
			GUIManager.Open("Menu_Control", "None");
			Close("Default");                	   
	   }
	   else if(iButton.name == "ElementButton"){
			ControllerEnabled = false;
			GUIManager.GetMenu("Menu_Control").GetComponent<Menu_Control>().type = Menu_Control.HelpType.ELEMENT;
			GUIManager.Open("Menu_Control", "None");
			Close("Default");                	   
	   }
	   else if(iButton.name == "CreditButton"){
			ControllerEnabled = false;
			GUIManager.GetMenu("Menu_Control").GetComponent<Menu_Control>().type = Menu_Control.HelpType.CREDIT;
			GUIManager.Open("Menu_Control", "None");
			Close("Default");                	   
	   }
	   
   }
}
