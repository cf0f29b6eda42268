/*
 * Lists the saved score and combo pairs as rows under scoreComboContainer and lets each row be
 * tweeted. Open reloads the list from GameData and creates one row per entry. OnOpened closes the
 * title menu. The back button destroys the rows so the next Open starts from an empty container.
 * Each row's tweet button is named with its list index, which OnButtonPressed parses to find the
 * entry.
 */
using UnityEngine;

public class Menu_Score : EX2D_GUIController {
	
	/////////////////////////////////////////////////////////////////////
	// Objects & UI Contents
	/////////////////////////////////////////////////////////////////////
	public ScoreComboListItem scoreComboListItemPrefab;
	
	public GameObject scoreComboContainer;
	

	/////////////////////////////////////////////////////////////////////
	// Initializations
	/////////////////////////////////////////////////////////////////////

	
	public override void Open(string animationName)
   {
	  base.Open(animationName);
	  initScoreComboList();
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
		if(animationName.Equals("Default")){
			this.gameObject.transform.localScale = new Vector3(0f,0f,1f);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, 
										 "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
		}
   }
	
	override public void OnOpened(){
	   base.OnOpened();
	   // The title menu is closed only once this panel has finished scaling in.
	   GUIManager.Close("Menu_Title","None");
	}
	
	override protected void PlayCloseAnimation(string animationName){
        base.PlayCloseAnimation(animationName);
		if( animationName.Equals("Default")){
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f,0f,0f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, 
							"oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
					
		}
   }
	
	override public void OnClosed(){
		base.OnClosed();
		Resources.UnloadUnusedAssets();
	}

	override public void OnButtonPressed(EX2D_Button iButton)
   {		   
		if(iButton.name == "BackButton"){
			// Rows are destroyed here because Open always adds a fresh set; without this, each
			// visit would stack another copy of the list.
			ScoreComboListItem [] scoreComboListItems = scoreComboContainer.GetComponentsInChildren<ScoreComboListItem>();
			for(int i = 0; i < scoreComboListItems.Length; i++){
				 Destroy(scoreComboListItems[i].gameObject);
			}
			
			GUIManager.Open("Menu_Title","None");
			Close("Default");
		}
		else if(iButton.name.Contains("TwitterButton")){
			// A name like "TwitterButton_3" splits into "TwitterButton" and "3", giving index 3
			// into scoreComboList.
			string [] tokens = iButton.name.Split('_');
			int order = int.Parse(tokens[1]);
			
			int score = GameData.scoreComboList[order].score;
			int combo = GameData.scoreComboList[order].combo;
			Native.tweet(score,combo);
		}
   }
   
	public void initScoreComboList(){
		GameData.GetInstance().loadScoreCombo();
		
		// Rows are placed 35 units apart going down: entry 0 at y 0 and entry 2 at y -70.
		for(int i = 0; i < GameData.scoreComboList.Count; i++){
			ScoreComboListItem scoreComboListItem = (ScoreComboListItem)Instantiate(scoreComboListItemPrefab);
			scoreComboListItem.gameObject.transform.parent = scoreComboContainer.transform;
			// The name carries the zero-based index for OnButtonPressed, and CallBackClass sends
			// the press to this menu.
			scoreComboListItem.twitterButton.name = "TwitterButton_"+i;
			
			scoreComboListItem.twitterButton.CallBackClass = this.gameObject;
			scoreComboListItem.transform.localScale = Vector3.one;
			scoreComboListItem.transform.localPosition = new Vector3(0,0-35*(i),0);
			
			// The displayed rank is one-based, so index 0 shows as 1.
			int order = i+1;
			int score = GameData.scoreComboList[i].score;
			int combo = GameData.scoreComboList[i].combo;
			scoreComboListItem.setValue(order,score,combo);
		}
	}
}
