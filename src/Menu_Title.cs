/*
 * Runs the title menu. Opening it switches the game to Menu mode, hides the in-game UI, creates a
 * sakura particle object and matches the BGM/SE disable icons to the saved flags. Open and close
 * use a 0.3 s iTween scale that calls OnOpened or OnClosed when it ends, and closing destroys the
 * particle object. A button press either starts a run, passes control to another menu, or toggles
 * a sound setting through GameData.
 */
using UnityEngine;

public class Menu_Title : EX2D_GUIController {

	public GameObject bgmDisableIcon;
	public GameObject seDisableIcon;
	private GameObject sakuraParticle;
	
	public override void Open(string animationName){
		// メインGUIの非アクティブ化
		base.Open(animationName);
		GameManager.SetCurrentMode (GameManager.Mode.Menu);
		GUIManager.GetGameUI().gameObject.SetActiveRecursively(false);
		
		if (sakuraParticle == null) {
			// The prefab is loaded and instantiated only while no instance is held, so reopening
			// the title while the instance is alive does not spawn a second one. The instance is
			// put on layer 10.
			GameObject pt = Resources.Load("Prefabs/Backgrounds/sakuraParticles", typeof(GameObject)) as GameObject;
			sakuraParticle = Instantiate(pt) as GameObject;
			sakuraParticle.gameObject.layer = 10;
		}
		

		// ON_OFFボタンの設定
		if(GameData.GetInstance().getUseBGM())
		{
			SoundPool.PlayBGM("TitleBGM");
			bgmDisableIcon.SetActiveRecursively(false);
		}
		
		if(GameData.GetInstance().getUseSE())
		{
			seDisableIcon.SetActiveRecursively(false);
		}
	}
	
	public override void Close(string animationName){
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings(){
	}
	
	protected override void PlayOpenAnimation(string animationName){
		base.PlayOpenAnimation(animationName);
		
		gameObject.transform.localPosition = Vector3.zero;
		
		// Only "Default" tweens here: it scales from zero X/Y up to full size, then calls
		// OnOpened. Any other name skips the tween in this override.
		if (animationName.Equals ("Default")) {
			gameObject.transform.localScale = new Vector3(0,0,1);
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1,1,1)
			, "time", 0.3f
			, "looptype", iTween.LoopType.none
			, "easetype", iTween.EaseType.easeInExpo
			, "oncompletetarget", gameObject
			, "oncomplete", "OnOpened"
			));
		}		
	}
	
	public override void OnOpened(){
		base.OnOpened();
	}
	
	protected override void PlayCloseAnimation(string animationName){
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals ("Default")) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0,0,0)
			, "time", 0.3f
			, "looptype", iTween.LoopType.none
			, "easetype", iTween.EaseType.easeOutExpo
			, "oncompletetarget", gameObject
			, "oncomplete", "OnClosed"
			));
		}
	}
	
	public override void OnClosed(){
		base.OnClosed();
		if(sakuraParticle!=null){
			Destroy (sakuraParticle.gameObject);
		}
	}
	
	public override void OnButtonPressed( EX2D_Button iButton ){
		switch( iButton.name ){
		case "StartButton":

			// Input to this menu is turned off first. Music, samurai, stage 1, weapon HP, menu
			// parameters and background are then prepared before the mode switches to Game. After
			// that the game UI is re-enabled and the help popup opens over it, and only then does
			// this menu close.
			ControllerEnabled = false;
			GameManager.GetInstance().startStgBGM();
			
			GameManager.GetInstance().loadSamurai();
			GameManager.GetInstance().loadStage(1);
			WeaponDataController.GetInstance().initInGameWeaponHp();
			GameManager.GetInstance().initGameMenuParams();
			GameManager.GetInstance().loadBackground();
			
			GameManager.SetCurrentMode(GameManager.Mode.Game);

			GUIManager.GetGameUI().ControllerEnabled = true;
			GUIManager.GetGameUI().gameObject.SetActiveRecursively(true);
			GUIManager.OpenPopup("Popup_Help", "None");
			GUIManager.GetGameUI().displayCombo(false);
			
			Close("Default");
			break;
		case "ShopButton":
			// Shop, score and help leave this menu open underneath, with its controller disabled.
			ControllerEnabled = false;
			GUIManager.GetMenu ("Menu_Shop").Open ("Default");
			break;
		case "ScoreButton":
			ControllerEnabled = false;
			GUIManager.GetMenu ("Menu_Score").Open ("Default");
			break;
		case "OptionButton":
			ControllerEnabled = false;
			break;
		case "HelpButton":
			ControllerEnabled = false;
			GUIManager.GetMenu ("Menu_Help").Open ("Default");
			break;
		case "BgmButton":
			bgmOnOff();
			break;
		case "SeButton":
			seOnOff();
			break;
		default:
			break;
		}
	}
	
	/*
	 * BGM ON/OFFの設定
	 */
	
	void bgmOnOff()
	{
		// The toggle reads the saved flag, not the icon, to decide which way to switch. Turning
		// BGM back on restarts TitleBGM.
		bool currentBgm = GameData.GetInstance().getUseBGM();
		
		if(currentBgm)
		{
			GameData.GetInstance().setUseBGM(0);
			bgmDisableIcon.SetActiveRecursively(true);
			SoundPool.StopBGM();
		}
		else
		{
			GameData.GetInstance().setUseBGM(1);
			bgmDisableIcon.SetActiveRecursively(false);
			SoundPool.PlayBGM("TitleBGM");
		}
	}
	
	
	/*
	 * SE ON/OFF
	 */
	void seOnOff()
	{
		// The SE toggle only saves the flag and swaps the icon. No sound is started or stopped
		// here.
		bool currentSe = GameData.GetInstance().getUseSE();
		
		if(currentSe)
		{
			GameData.GetInstance().setUseSE(0);
			seDisableIcon.SetActiveRecursively(true);
		}
		else
		{
			GameData.GetInstance().setUseSE(1);
			seDisableIcon.SetActiveRecursively(false);
		}
	}
}
