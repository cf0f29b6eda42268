/*
 * Help page opened over the game HUD and the help menu. Opening disables both of their controllers
 * and hides every entry in helpArray except the one whose index equals type. Back reopens
 * Menu_Help and closes this page, and closing re-enables the game HUD.
 */
using UnityEngine;

public class Menu_Control : EX2D_GUIController
{
	public enum HelpType{ CONTROL = 0, SP_ATTACK = 1, ELEMENT = 2, CREDIT = 3 }

	public HelpType type = HelpType.CONTROL;
	public GameObject[] helpArray;

	public override void Open(string animationName)
	{
		base.Open(animationName);
		GUIManager.GetGameUI().ControllerEnabled = false;
		GUIManager.GetMenu("Menu_Help").GetComponent<Menu_Help>().ControllerEnabled = false;

		for(int i = 0; i < helpArray.Length; i++){
			// Pages are only hidden here, never activated, so the selected page has to be active
			// already.
			if((int)this.type != i)helpArray[i].SetActive(false);
		}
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
		
		
		// "Default" grows the page from zero scale to full over 0.3 s, and iTween then calls
		// OnOpened by name.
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
		// Only the game HUD is re-enabled here. Menu_Help's controller is left as Open set it.
		GUIManager.GetGameUI().ControllerEnabled = true;
	}
	
	protected override void OnUpdateSub()
    {
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {

		if(iButton.name == "BackButton"){
		
			// Cleared before Menu_Help is reopened with no animation and this page starts its
			// close tween.
			ControllerEnabled = false;

			GUIManager.Open("Menu_Help", "None");
			this.Close("Default");
			return;
		}

    }

}
//end of class
