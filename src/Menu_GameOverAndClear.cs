/*
 * Shows the end-of-stage result panel, either for a cleared stage or for a game over, chosen by
 * menuType before opening. Opening hides both buttons and disables the game UI controller. A
 * coroutine then unloads the game objects after 1.5 seconds and shows the buttons again.
 * AssignLocalizedStrings fills the panel from GameData and the game UI's money label, and credits
 * the clear bonus to saved money on a stage clear. OnOpened pushes the gold total back to the game
 * UI and to GameData.earnedMoney, which the tweet button reads. The main button either loads the
 * next stage or saves the score and returns to the title.
 */
using UnityEngine;
using System.Collections;

public class Menu_GameOverAndClear : EX2D_GUIController{

	
	/////////////////////////////////////////////////////////////////////
	// Objects & UI Contents
	/////////////////////////////////////////////////////////////////////
	
	public exSpriteFont gameOverOrStageClearText;
	public exSpriteFont buttonText;
	public exSpriteFont killedText;
	public exSpriteFont bountyText;
	public exSpriteFont goldText;
	public exSpriteFont bonusText;
	public GameObject noMissObject;
	public EX2D_Button button;
	public EX2D_Button twitterButton;
	
	/////////////////////////////////////////////////////////////////////
	// Vars
	/////////////////////////////////////////////////////////////////////

	public GameOverOrClearType menuType;
	
	/// <summary>
	/// Set by the caller before Open; it decides every text, the no-miss badge, the bonus and what
	/// the main button does.
	/// </summary>
	public enum GameOverOrClearType{
		STAGECLEAR,
		GAMEOVER
	}
	
	/////////////////////////////////////////////////////////////////////
	// Initializations
	/////////////////////////////////////////////////////////////////////
  public override void Open(string animationName)
  {
	  base.Open(animationName);
	  // Both buttons stay hidden until destroyAllGameMainObjects finishes, so neither action can
	  // run while the game objects are still loaded.
	  button.gameObject.SetActiveRecursively(false);
	  twitterButton.gameObject.SetActiveRecursively(false);
	  GUIManager.GetGameUI().ControllerEnabled = false;
	  StartCoroutine(destroyAllGameMainObjects(1.5f));
   }
	
	/// <summary>
	/// Waits waitSec seconds, unloads everything through GameManager, then re-enables both buttons;
	/// Open passes 1.5.
	/// </summary>
	IEnumerator destroyAllGameMainObjects(float waitSec){
   	   yield return new WaitForSeconds(waitSec);
		GameManager.GetInstance().unloadAll();
	   button.gameObject.SetActiveRecursively(true);
	   twitterButton.gameObject.SetActiveRecursively(true);
	}
	
	
	public override void Close(string animationName)
   {
	  base.Close(animationName);
   }
   
   /////////////////////////////////////////////////////////////////////
	// MAIN-ROUTINES
	/////////////////////////////////////////////////////////////////////
   
   override protected void AssignLocalizedStrings(){
	   if(menuType == GameOverOrClearType.STAGECLEAR){
	   	gameOverOrStageClearText.text = "Stage Clear!";
	   	buttonText.text = "Next Stage";
		// The no-miss badge shows only when the stage was cleared with zero cumulative damage.
		if(GameData.cumulativeDmg == 0){
			noMissObject.SetActiveRecursively(true);
		}
		else{
			noMissObject.SetActiveRecursively(false);
		}
	   }
	   else {
		   gameOverOrStageClearText.text = "Game Over!";
		   buttonText.text = "Back to Title";
		   noMissObject.SetActiveRecursively(false);
	   }
	   killedText.text = ""+GameData.totalkill;
	   // Bounty is copied as text from the in-game money label and parsed further down, so that
	   // label must hold a plain integer or Convert.ToInt32 throws.
	   bountyText.text = GUIManager.GetGameUI().moneyText.text;
	  
	  // The clear bonus is credited to saved money at the moment the text is assigned; with no
	  // current stage the bonus is 0 and nothing is credited.
	  if(menuType == GameOverOrClearType.STAGECLEAR && GameData.currentStage != null){
		  bonusText.text = ""+GameData.currentStage.clearBonus;
		  GameData.GetInstance().addMoney(System.Convert.ToInt32(bonusText.text));
	  }
	  else{
		  bonusText.text = "0";
	  }
	  
	  int bounty = System.Convert.ToInt32(bountyText.text);
	  int bonus = System.Convert.ToInt32(bonusText.text);
	  
	  // Example: a bounty of 1200 and a clearBonus of 300 give 1500; on a game over the bonus is
	  // 0, so the total equals the bounty.
	  int finalMoney = bounty+bonus;
	  
	  goldText.text = ""+finalMoney;
	  
	   
	}
   
   override protected void PlayOpenAnimation(string animationName){
        base.PlayOpenAnimation(animationName);
		this.gameObject.transform.localPosition = Vector3.zero;
		if(animationName.Equals("Default")){
			this.gameObject.transform.localScale = new Vector3(0f,0f,1f);
			// iTween calls OnOpened on this object when the 0.3 second scale finishes, so the
			// blood effects and the money update wait for the animation.
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, 
										 "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
		}
   }
	
	override public void OnOpened(){
	   base.OnOpened();
	   displayBloodOnScreen();
	   
	   // Reads the total back from goldText, so AssignLocalizedStrings must already have filled
	   // it.
	   GUIManager.GetGameUI().updateMoneyText(System.Convert.ToInt32(goldText.text));

	   GameData.earnedMoney = System.Convert.ToInt32(goldText.text);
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
		// Gives input back to the game UI, undoing the disable done in Open.
		GUIManager.GetGameUI().ControllerEnabled = true;
	}

	override protected void OnUpdateSub()
   {
   }

	override public void OnButtonPressed(EX2D_Button iButton)
   {
	   
	   
		if(iButton.name == "Button"){
			if(menuType == GameOverOrClearType.STAGECLEAR){
				OnStageClearButtonPressed(iButton);
			}
			else{
				// Only the game-over path stops the background music before leaving.
				SoundPool.StopBGM();
				OnGameOverButtonPressed(iButton);
			}
		}
		else if(iButton.name == "TwitterButton"){
			int score = GameData.earnedMoney;
			int combo = GameData.comboNum;
			Native.tweet(score,combo);
		}

   }
	
	// when the stage clear button is pressed
	void OnStageClearButtonPressed(EX2D_Button iButton){
		// Kill counts are read before the load calls and written back after them, so the totals
		// carry over to the next stage whatever the loads do to them.
		int totalkill = GameData.totalkill;
		int samuraiKillNum = GameData.samuraiSprite.getKillNum();
		
		GameManager.GetInstance().loadSamurai();
		GameManager.GetInstance().loadNextStage();
		GameManager.GetInstance().loadBackground();
		
		GameData.totalkill = totalkill;
		
		GameData.samuraiSprite.setKillNum(samuraiKillNum);
		
		GameManager.SetCurrentMode(GameManager.Mode.Game);
		
		Close("Default");
		
	}
	
	// when the game over button is pressed
	void OnGameOverButtonPressed(EX2D_Button iButton){

		int score = System.Convert.ToInt32(goldText.text);
		
		// A zero total is not saved to the score list.
		if(score > 0){
			int maxCombo = GameData.maxCombo;
			GameData.GetInstance().saveScoreCombo(score,maxCombo);
		}

		// Prefab instances are destroyed and unused assets released before the title menu opens.
		PrefabResourceLoader.GetInstance().destroyAll();

		Resources.UnloadUnusedAssets();

		GUIManager.Open("Menu_Title","None");
		Close("Default");
	}
	
	/////////////////////////////////////////////////////////////////////
	// effect related
	/////////////////////////////////////////////////////////////////////
	
	// display blood on screen
	void displayBloodOnScreen(){
		// Starts five blood effects 0.3 seconds apart, at 0, 0.3, 0.6, 0.9 and 1.2 seconds.
		for(int i = 0; i < 5; i++){
			StartCoroutine(displayBloodEffect(0.3f*i));
		}
	}
	IEnumerator displayBloodEffect(float waitSec){
	   yield return new WaitForSeconds(waitSec);
	   
		GameObject bloodObject = BloodScreenEffect.instantiateBloodEffect();
		bloodObject.transform.parent = this.transform;
		// Random viewport coordinates in 0 to 1 place the effect anywhere on screen, 490 units in
		// front of the main camera.
		bloodObject.transform.localPosition = Camera.mainCamera.ViewportToWorldPoint(new Vector3(Random.Range(0f,1f), Random.Range(0f,1f), 490));

		
		bloodObject.layer = 10;
	
	}
	
}
