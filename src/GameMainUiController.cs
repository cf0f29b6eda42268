/*
 * Drives the in-game HUD. On each update, unless the game is paused, it stretches one clipping
 * rectangle to show stage progress and another to show the special-skill gauge. When the gauge is
 * full it spawns an effect on the player sprite, and it shrinks that effect away when the gauge
 * drops. ControllerEnabled is cleared in Close and set again only in OnOpened, and the pause
 * button clears it after opening the pause popup. Other code pushes money, HP and combo values in
 * through the update methods.
 */
using UnityEngine;
using System.Collections;


public class GameMainUiController : EX2D_GUIController
{
	/// <summary>
	/// Full widths of the two bars. Each clip width is this constant times a fraction, so a stage
	/// progress of 0.5 gives a 100-wide clip.
	/// </summary>
	public const float STAGE_WIDTH = 200.0f;
	public const float SPSKILL_WIDTH = 240.0f;
	
    public exClipping stageProgressClip;
	public exClipping spSkillProgressClip;

    
	public exSpriteFont moneyText;
	public exSpriteFont hpText;
	public exSpriteFont comboText;
	public exSpriteFont comboValue;

    /// <summary>
    /// The gauge-full effect instance. While it is non-null, cumulateSpecialSkillGauge will not
    /// spawn another one.
    /// </summary>
    private GameObject spGaugeMaxEffectObj;
	public bool isChangingWeapon = false;

	public override void Open(string animationName)
	{
		base.Open(animationName);
	}

	public override void Close(string animationName)
	{
        // Cleared before the base close runs. Only OnOpened sets it back to true in this class.
        ControllerEnabled = false;
		base.Close(animationName);
	}
	
	protected override void AssignLocalizedStrings()
	{
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		
		// Snaps the HUD to its parent's origin every time it opens, whatever animation name is
		// passed.
		this.gameObject.transform.localPosition = Vector3.zero;

		
		if (animationName.Equals("Default"))
		{
		}
	}

	public override void OnOpened()
	{
		base.OnOpened();
        ControllerEnabled = true;
	}

	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
	}

	public override void OnClosed()
	{
		base.OnClosed();
	}
	
	protected override void OnUpdateSub()
    {
    // The pause check skips both bar updates for this frame.
    if (GameData.isPause)return;
    
    // While all enemies are paused the stage bar stays frozen, but the skill gauge below still
    // updates.
    if(!EnemyContainerController.GetInstance().isPauseAllEnemies){
    stageProgressClip.width = STAGE_WIDTH * StageDataController.GetInstance().getStageProgress(); 
    }
	cumulateSpecialSkillGauge();
    }
    
    
    /// <summary>
    /// The gauge fraction is spGauge over the current skill's activation cost. A fraction of 0.5
    /// gives a 120-wide clip, and the width is not clamped, so a fraction above 1 draws past
    /// SPSKILL_WIDTH.
    /// </summary>
    public void cumulateSpecialSkillGauge(){
    
	if(GameData.samuraiSprite != null && GameData.samuraiSprite.getWeaponData() != null){
		
		float currentClipValue = GameData.spGauge / GameData.samuraiSprite.getSkillData().activationCost;
		spSkillProgressClip.width = SPSKILL_WIDTH * currentClipValue ;

		// Spawns the effect only when none exists, so a gauge that stays full creates it once
		// rather than once per frame.
		if(currentClipValue >= 1.0f && spGaugeMaxEffectObj == null && GameData.samuraiSprite != null){
			
			GameObject spGaugeMaxEffectPrefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/SpGaugeMaxEffect");
			spGaugeMaxEffectObj = Instantiate(spGaugeMaxEffectPrefab) as GameObject;
			
			// The effect starts at 0.01 scale as a child of the player sprite, offset -20 on local
			// z. iTween then grows it to (1, 0.05, 1) over 0.3 s.
			spGaugeMaxEffectObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			spGaugeMaxEffectObj.transform.parent = GameData.samuraiSprite.transform;
				spGaugeMaxEffectObj.transform.localPosition = new Vector3(0f, 0f,-20f);


            iTween.ScaleTo(spGaugeMaxEffectObj.gameObject, iTween.Hash("scale", new Vector3(1f, 0.05f, 1f), "time", 0.3f,
                            "looptype", iTween.LoopType.none,
                            "easetype", iTween.EaseType.easeOutExpo));


		} else if(currentClipValue > 0.0f && currentClipValue < 1.0f && spGaugeMaxEffectObj != null){
			// Below full, but still above zero, an existing effect is shrunk away. A fraction of
			// zero or less does the same in the next branch.
			destroyGaugeMaxEffect();
		} else if(currentClipValue <= 0.0f && spGaugeMaxEffectObj != null){
			destroyGaugeMaxEffect();
		}
    }
    
    }
    
    /// <summary>
    /// Shrinks the effect back to 0.01 over 0.3 s. iTween calls onCompleteMaxSpFunc by its name
    /// string, so that private method must keep its exact name.
    /// </summary>
    public void destroyGaugeMaxEffect(){
        iTween.ScaleTo(spGaugeMaxEffectObj.gameObject, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.3f,
                            "looptype", iTween.LoopType.none,
                             "easetype", iTween.EaseType.easeOutExpo,
                             "oncompletetarget", this.gameObject,
                             "oncomplete", "onCompleteMaxSpFunc"));

    }

    private void onCompleteMaxSpFunc()
    {
        // After Destroy the field compares equal to null under Unity's equality, which lets a new
        // effect spawn the next time the gauge fills.
        Destroy(spGaugeMaxEffectObj);
 
    }

    public override void OnButtonPressed(EX2D_Button iButton)
    {
        // Buttons are told apart by their GameObject name.
        switch (iButton.name)
        {
            case "PauseButton":	
                // Pausing is refused once the stage is cleared or when there is no player sprite.
                // The HUD is disabled after the popup opens.
                if(!StageDataController.GetInstance().isStageClear && GameData.samuraiSprite != null)
                {
                    GUIManager.OpenPopup("Popup_Pause", "Default");
                    ControllerEnabled = false;
                }
				break;

			case "ChangeButton":
				if(GameData.samuraiSprite != null){
                    // The flag goes up before the switch and comes down 0.5 s later in
                    // turnOffChangingWpnFlg. The gauge is redrawn at once because the new weapon's
                    // skill may have a different activation cost.
                    isChangingWeapon = true;
                    GameData.samuraiSprite.changeWeapon();
                        cumulateSpecialSkillGauge();

                    StartCoroutine(turnOffChangingWpnFlg(0.5f));
				}
				break;

		default:
			break;
		}
	}

	public void updateMoneyText(int money)
	{
		string moneyStr = string.Empty + money;
		moneyText.text = moneyStr;
	}

	public void updateHpText(int hp)
	{
		// The d2 format pads to at least two digits: 7 shows as "07", while 123 stays "123".
		string hpStr = string.Format("{0:d2}", hp);
		hpText.text = hpStr;
	}


	public void updateCombo(int combo)
	{
		// Clamped so that 0 shows as 1 and 1500 shows as 999. The label's animation replays on
		// every call.
		combo = Mathf.Clamp(combo, 1, 999);

		string comboStr = string.Empty + combo;
		comboValue.text = comboStr;
		comboText.animation.Play();

	}

	public void displayCombo(bool display){
		// Shows or hides the combo label together with all of its children.
		comboText.gameObject.SetActiveRecursively(display);
	}

    private IEnumerator turnOffChangingWpnFlg(float waitSec)
    {
        yield return new WaitForSeconds(waitSec);
        isChangingWeapon = false;
    }
}
//end of class
