/*
 * A two-state toggle widget that shows either the On or the Off pearl, with matching label text.
 * isOnFlg starts true; SetOnOff flips it, while OnButton and OffButton force a state and redraw
 * even when it is already set.
 */
using UnityEngine;

public class OnOffButton : MonoBehaviour {

	public GameObject OffPearl;
	public GameObject OnPearl;
	public exSpriteFont text;
	

	private bool isOnFlg = true;
	
	public void SetOnOff()
	{
		if(isOnFlg)
		{
			OffButton();
		}
		else
		{
			OnButton();
		}
	}
	
	public void OnButton()
	{
		OffPearl.SetActiveRecursively(false);
		OnPearl.SetActiveRecursively(true);
		text.text = "On";
		
		if(!isOnFlg)
		{
			isOnFlg = true;
		}
	}
	
	public void OffButton()
	{
		OffPearl.SetActiveRecursively(true);
		OnPearl.SetActiveRecursively(false);
		text.text = "Off";
		
		if(isOnFlg)
		{
			isOnFlg = false;
		}
	}
	
	public bool isOn()
	{
		return isOnFlg;
	}

}
