/*
 * Runs a stage's timeline. On each frame that is not paused, Update spawns enemies at a randomized
 * interval until the stage time runs out. Once the enemy container is empty, it spawns the boss if
 * the stage has one, and after that marks the stage clear and shows the end dialog or the result
 * screen. loadStage must run first: it sets GameData.currentStage and resets the timer, interval
 * and boss state that generateEnemy reads. Spawned enemies are scaled by their level, and a
 * limited number become attributed enemies that are slower and larger. unloadStage clears the
 * current stage.
 */
using UnityEngine;
using System.Collections;

public class StageDataController : EL_Singleton<StageDataController>
{
    public StageDataList stageDataList;
    
    public GameObject[] enemyPrefabArray;
    
    /** enemy spawn interval. */
    public static float ENEMY_APPEARANCE_INTERVAL = 1;
    
    /** cumulative time to generage enemy. */
    private float cumulative;
    
    /// <summary>
    /// Counts normal enemies spawned by generateEnemy.
    /// </summary>
    private int currentEnemyNum;
    
    /// <summary>
    /// Seconds elapsed in the current stage; loadStage resets it to zero.
    /// </summary>
    private float stageTotalTime; // stage total time(sec).
    /// <summary>
    /// Fraction of the stage time elapsed; for example, 30 of 60 seconds gives 0.5. It stops
    /// updating once time runs out.
    /// </summary>
    private float stageProgress;
    
    public bool isStageClear;
    
    /// <summary>
    /// The boss spawns only while this is NONE, so setting it to INSTANTIATED keeps the boss branch
    /// from firing again.
    /// </summary>
    public BossStateType fightBossState;
    
    // Prepare Initialization follow to EL_Singleton. is called only once.
    protected override void Initialize ()
    {
    }

    void Start ()
    {
    }
    
    void Update ()
    {
        // While paused or after a clear, there are no spawns and the stage clock does not advance.
        if (GameData.isPause || isStageClear) {
            return;
        }
        
        generateEnemy();
        cumulateTime(); // cumulate time.
    }
    
    /**
     * This method generates enemy character.
     * creating enemy character
     */
    private void generateEnemy(){
        // Generate enemy setting.
        if (cumulative >= ENEMY_APPEARANCE_INTERVAL
            && stageTotalTime < GameData.currentStage.stageTotalTime
            && GameData.currentStage.canMakeEnemy()
        ) {
            // Branch order matters. Normal spawns happen only while stage time remains. The boss
            // and clear branches both need the time to be up and the container to be empty, and
            // the boss branch is tested first so that a stage with a boss spawns it before it can
            // clear. Once the boss is killed and the container is empty again, fightBossState is
            // no longer NONE and the clear branch runs.
            int enemyIndex = GameData.currentStage.chooseEnemyPos();
            int enemyId = GameData.currentStage.getEnemyId(enemyIndex);
            // Viewport x 1.2 places the enemy just past the right edge of the screen.
            GameObject enemyObj = instantiateEnemy(enemyPrefabArray[enemyId], 1.2f);
            
            // Enemies of level 0 or below skip difficulty scaling.
            if (GameData.currentStage.getEnemyLevel(enemyIndex) > 0) {
                int currentStageLvl = GameData.currentStage.getEnemyLevel(enemyIndex);
                addDifficultyOnEnemy(enemyObj.GetComponent<CharacterWrapperAbstract>(), currentStageLvl);
            }
            
            // After this, attribute!
            if (GameData.currentStage != null
                && 0 < GameData.currentStage.attributedEnemyNum
                && GameData.currentStage.crntAttrEnemNum < GameData.currentStage.attributedEnemyNum
                && GameData.currentStage.isAttrEnemyAppearEnabled()
            ) {
                CharacterWrapperAbstract attrChara = enemyObj.GetComponent<CharacterWrapperAbstract>();
                // The integer Range(1, 4) picks attribute 1, 2 or 3; enemies that are not
                // attributed get 0 below.
                int randAttr = UnityEngine.Random.Range(1, 4);
                attrChara.setAttribute(randAttr);
                attrChara.characterStatus.speed /= 2;
                // This overrides any scale resizeEnemy set above, so every attributed enemy ends
                // at 1.2.
                enemyObj.transform.localScale = Vector3.one * 1.2f;
                GameData.currentStage.crntAttrEnemNum++;
            } else {
                enemyObj.GetComponent<CharacterWrapperAbstract>().setAttribute(0);
            }
            
            // Reset cumulative
            cumulative = 0;
            currentEnemyNum++;
            
            // A new gap is drawn after each spawn; cumulative counts up from zero until it reaches
            // this value.
            ENEMY_APPEARANCE_INTERVAL = GameData.currentStage.getRandomizedEncounterInterval(false);
        } else if (!isStageClear && stageTotalTime >= GameData.currentStage.stageTotalTime
                   && !EnemyContainerController.GetInstance().hasEnemies()
                   && 0 < GameData.currentStage.bossId
                   && fightBossState == BossStateType.NONE
        ) {
            GameObject enemyObj = instantiateEnemy(enemyPrefabArray[GameData.currentStage.bossId], 1.2f);
            
            // Boss's Lv.
            int bossLvl = GameData.currentStage.bossLvl;
            // The boss's attack is set from the stage's boss level, with no other level scaling.
            enemyObj.GetComponent<CharacterWrapperAbstract>().characterStatus.setAttack(bossLvl);
            
            fightBossState = BossStateType.INSTANTIATED;
            StartCoroutine(waitAndDisplayBossDialog(1f)); // Display boss Dialog!!
        } else if (!isStageClear && stageTotalTime >= GameData.currentStage.stageTotalTime
                   && !EnemyContainerController.GetInstance().hasEnemies()
                   && null != GameData.samuraiSprite
        ) {
            // Setting isStageClear makes Update stop calling generateEnemy, so the clear coroutine
            // starts only once.
            isStageClear = true;
            fightBossState = BossStateType.NONE;
            StartCoroutine (waitAndDisplayDialogAndStageClear (3f));
        }
        
        // Added on every call, including the frame where a spawn has just reset it to zero.
        cumulative += Time.deltaTime;
    }
    
    public GameObject instantiateEnemy(GameObject enemyPrefab, float initialXPos) {
        GameObject enemyObj = Instantiate(enemyPrefab) as GameObject;
        // The enemy has no parent yet, so localPosition is its world position; setting the parent
        // afterwards keeps that world position.
        enemyObj.transform.localPosition = Camera.mainCamera.ViewportToWorldPoint(new Vector3 (initialXPos, GameManager.ENEMY_Y_POS, GameManager.ORIGIN_Z_POS));
        enemyObj.transform.parent = EnemyContainerController.GetInstance().transform;
        
        // Enemies other than Butterfly
        ButterflyWrapper butterfly = enemyObj.GetComponent<ButterflyWrapper>();
        // Every enemy without a ButterflyWrapper gets a WalkSmoke effect as a child at its origin.
        if (null == butterfly) {
            // WalkSmoke
            GameObject walkSmokePrefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/WalkSmoke");
            GameObject walkSmoke = Instantiate(walkSmokePrefab) as GameObject;
            walkSmoke.transform.parent = enemyObj.transform;
            walkSmoke.transform.localPosition = Vector3.zero;
        }
        
        return enemyObj;
    }

    /**
     * End of the boss will be replaced stage clear by displaying the phrase.
     */
    IEnumerator waitAndDisplayDialogAndStageClear (float waitSec)
    {
        // If there is end dialog text, the messages are prepared and the popup opens after the
        // wait, but only if the player sprite still exists. Otherwise the result menu is set to
        // stage clear and, after the wait, the ending choice runs directly.
        if (GameData.currentStage.endDialogList != null && GameData.currentStage.endDialogList != string.Empty) {
            GUIManager.GetPopup("Popup_Message").GetComponent<Popup_Message>().prepareStageMessages(Popup_Message.StartOrEndDialog.end);
            yield return new WaitForSeconds(waitSec);
            if (null != GameData.samuraiSprite) {
                GUIManager.OpenPopup("Popup_Message", "Default");
            }
        } else {
            GUIManager.GetMenu("Menu_GameOverAndClear").GetComponent<Menu_GameOverAndClear>().menuType = Menu_GameOverAndClear.GameOverOrClearType.STAGECLEAR;
            yield return new WaitForSeconds(waitSec);
            displayTrueNormalEnding();
        }
    }
    
    /**
     * To view the true / normal ending.
     */
    public void displayTrueNormalEnding()
    {
        // The stage count is used as the last stage ID; with 10 stages, stage 10 leads to an
        // ending and any lower ID shows the stage-clear result.
        int lastStageId = GameData.GetInstance().stageDataList.dataArray.Length;
        
        if (GameData.currentStageId < lastStageId) {
            GUIManager.GetMenu("Menu_GameOverAndClear").GetComponent<Menu_GameOverAndClear>().menuType = Menu_GameOverAndClear.GameOverOrClearType.STAGECLEAR;
            GUIManager.Open ("Menu_GameOverAndClear", "Default");
        } else {
            // The true ending needs a miss count of zero; any miss gives the normal ending.
            if (GameData.missedCount == 0) {
                GUIManager.GetMenu("Menu_Ending").GetComponent<Menu_Ending>().currentEndingType = Menu_Ending.endingType.trueEnd;
            } else {
                GUIManager.GetMenu("Menu_Ending").GetComponent<Menu_Ending>().currentEndingType = Menu_Ending.endingType.normalEnd;
            }
            GUIManager.Open ("Menu_Ending", "Default");
        }
    }
    
    /**
    * Displays the dialog speech bubble at the time of the boss.
    */
    IEnumerator waitAndDisplayBossDialog (float waitSec)
    {
        if (GameData.currentStage.bossDialogList != null && GameData.currentStage.bossDialogList != string.Empty) {
            GUIManager.GetPopup("Popup_Message").GetComponent<Popup_Message>().prepareStageMessages(Popup_Message.StartOrEndDialog.boss);
            yield return new WaitForSeconds(waitSec);
            if (null != GameData.samuraiSprite) {
                GUIManager.OpenPopup("Popup_Message", "Default");
            }
        }
    }
    
    private void cumulateTime()
    {
        if (GameData.currentStage == null) {
            return;
        }
        
        // cumulate stage time.
        stageTotalTime += Time.deltaTime; // second.
        
        // This guard keeps stageProgress below 1, while stageTotalTime goes on growing past the
        // limit, which is what opens the boss and clear branches.
        if (stageTotalTime < GameData.currentStage.stageTotalTime) {
            stageProgress = stageTotalTime / GameData.currentStage.stageTotalTime;
        }
    }
    
    public static void addDifficultyOnEnemy(CharacterWrapperAbstract enemy, int enemyLvl)
    {
        // HitPoint & Attack up.
        enemy.characterStatus.hp += enemyLvl - 1;
        // HP rises by the level minus one, so a level 1 enemy gains none.
        enemy.characterStatus.setAttack(enemyLvl);
        
        // Speed up.
        float speedAdditionRate = 1;
        // Levels 1–3 keep their speed, 4–6 multiply it by 1.2, 7–9 by 1.3 and 10 by 1.5; any other
        // level keeps a factor of 1. For example, speed 2 at level 5 becomes 2.4.
        switch (enemyLvl) {
        case 1:
        case 2:
        case 3:
            speedAdditionRate = 1.0f;
            break;
        case 4:
        case 5:
        case 6:
            speedAdditionRate = 1.2f;
            break;
        case 7:
        case 8:
        case 9:
            speedAdditionRate = 1.3f;
            break;
        case 10:
            speedAdditionRate = 1.5f;
            break;
        }
        enemy.characterStatus.speed *= speedAdditionRate;
        
        // Prob decision.
        resizeEnemy(enemy, enemyLvl);
    }
    
    private static void resizeEnemy(CharacterWrapperAbstract enemy, int enemyLvl)
    {
        if (!enlargeEnemy(enemyLvl)) {
            return;
        }
        
        // Scale tiers: level 5 or below gives 1.1, up to 10 gives 1.2, up to 15 gives 1.3 and
        // above that 1.5.
        float scale = 1;
        if (enemyLvl <= 5) {
            scale = 1.1f;
        } else if (enemyLvl <= 10) {
            scale = 1.2f;
        } else if (enemyLvl <= 15) {
            scale = 1.3f;
        } else {
            scale = 1.5f;
        }
    
        enemy.transform.localScale = Vector3.one * scale;
    }
    
    private static bool enlargeEnemy (int enemyLvl)
    {
        int selected = UnityEngine.Random.Range (0, 100);
        int lvlTmp = UnityEngine.Random.Range (0, enemyLvl);
        
        // Enlarges when a draw from 0 to level-1 beats a draw from 0 to 99. Level 1 always draws 0
        // and never enlarges; at level 10 the chance is 45 in 1000, or 4.5 percent.
        if (lvlTmp > selected) {
            return true;
        }
        
        return false;
    }
    
    public void loadStage (int stageId)
    {
        Debug.Log ("Stage: " + stageId);
        // Don't move this. Because, the enemy order is called later.
        GameData.currentStageId = stageId;
        stageDataList.initIdArrayPosHash();
        GameData.currentStage = stageDataList.getData(stageId);
        GameData.currentStage.crntEnemyNum = 0;
        GameData.currentStage.initNormalEnemyAppearTime();
        GameData.currentStage.initAttributedEnemyAppearTime();
        
        // initialize interval of normal enemy spawn.
        ENEMY_APPEARANCE_INTERVAL = GameData.currentStage.getRandomizedEncounterInterval(true);
        
        stageTotalTime = 0;
        isStageClear = false;
        fightBossState = BossStateType.NONE;
        
        // Start Dialog.
        if (2 <= stageId
            && GameData.currentStage.startDialogList != null && GameData.currentStage.startDialogList != string.Empty
        ) {
            // Stages below 2 never open the start dialog, even when they have text for it.
            GUIManager.GetPopup("Popup_Message").GetComponent<Popup_Message>().prepareStageMessages(Popup_Message.StartOrEndDialog.start);
            GUIManager.OpenPopup("Popup_Message", "Default");
        }
    }
    
    public float getStageProgress()
    {
        return stageProgress;
    }
    
    public void unloadStage ()
    {
        isStageClear = false;
        // With no current stage, cumulateTime returns early.
        GameData.currentStage = null;
    }
    
    public enum BossStateType : int
    {
        NONE,
        INSTANTIATED,
        DESTROYED
    }
}
