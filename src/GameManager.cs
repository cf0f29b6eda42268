/*
 * Drives the game flow. At start it opens the title menu in Menu mode; on request it creates the
 * player character, loads stages and a background chosen from the stage id, pauses, and tears
 * everything down. Shared state lives in GameData statics, which these methods reset or advance,
 * while the other singletons do the loading and unloading. End screens open after a delay through
 * coroutines that check the mode is still Game.
 */
using UnityEngine;
using System.Collections;

public class GameManager : EL_Singleton<GameManager>
{
	public enum Mode
	{
		Game,
		Menu
	}

	public GameObject samuraiSpritePrefab;

	public SoundPool soundPoolObject;

	public const float ORIGIN_Z_POS = 500.0f;

	public const float CHARACTER_Y_POS = 0.15f;
	public const float ENEMY_Y_POS = 0.15f;

	private static Mode currentMode;

	private float t = 0.0f;
	private int count = 0;
	private	string info;


	public bool isTitleOpened = false;

	protected override void Initialize()
	{
		// Caps rendering at 40 frames per second.
		Application.targetFrameRate = 40;
	}

	// Use this for initialization
	void Start () {

		currentMode = Mode.Menu;
		GUIManager.GetMenu ("Menu_Title").Open("None");
		// The water and lightning swords are bought on every start, before any player input.
		GUIManager.GetMenu ("Menu_Shop").GetComponent<Menu_Shop>().buyButtonAction(WeaponCollisionController.KATANATYPE_WATER);
		GUIManager.GetMenu ("Menu_Shop").GetComponent<Menu_Shop>().buyButtonAction(WeaponCollisionController.KATANATYPE_LIGHTENING);
	}

	void Update()
	{
	}

	public void loadSamurai()
	{
		// Creates the character once; later calls keep the existing one. It is placed at 20% of
		// viewport width, CHARACTER_Y_POS height and depth ORIGIN_Z_POS + 3 = 503, with its game
		// over callback wired to displayDeadEnd.
		if (GameData.samuraiSprite == null)
		{
			GameObject spriteObject = Instantiate(samuraiSpritePrefab) as GameObject;
			GameData.samuraiSprite = spriteObject.GetComponent<SamuraiWrapper> ();
			GameData.samuraiSprite.transform.localPosition = (Camera.mainCamera.ViewportToWorldPoint (new Vector3 (0.2f, GameManager.CHARACTER_Y_POS, 3f + ORIGIN_Z_POS)));
			GameData.samuraiSprite.gameOverDelegate = displayDeadEnd;
		}
	}

	public void unloadSamurai()
	{
		if (GameData.samuraiSprite != null)
		{
			Destroy(GameData.samuraiSprite.gameObject);
		}
	}

	public void loadNextStage()
	{
		int maxStageNum = GameData.GetInstance().stageDataList.dataArray.Length;
		// Wraps past the last entry: with 20 stages, stage 20 goes back to 1.
		if (GameData.currentStageId < maxStageNum)
		{
			GameData.currentStageId+=1;
		}
		else
		{
			GameData.currentStageId = 1;
		}
		loadStage(GameData.currentStageId);
	}

	public void loadStage(int stageId)
	{
		// Unpaused before loading, then kill and damage totals are reset.
		GameData.isPause = false;
		StageDataController.GetInstance().loadStage(stageId);
		GameData.totalkill = 0;
		GameData.cumulativeDmg = 0;
	}

	public void startStgBGM()
	{
		SoundPool.StopBGM();
		int bgmNum = soundPoolObject.getBGMNum();
		// The integer Random.Range excludes its upper bound, so with bgmNum 4 the track is
		// StgBGM1, StgBGM2 or StgBGM3.
		int bgmIdx = Random.Range(1, bgmNum);
		Debug.Log("BGM: "+bgmIdx);
		SoundPool.PlayBGM("StgBGM"+bgmIdx);
	}

	public void unloadStage()
	{
		GameData.isPause = true;
		StageDataController.GetInstance().unloadStage();
	}

	public void loadBackground()
	{
		BackgroundController.GetInstance().initSkyBoxRotation();
		int currentStageId = GameData.currentStageId;
		// Stage 1 uses background 01, stages 2 to 18 a random one of 02 to 06, and stage 19
		// background 07. Any other id, including 20 and above, gets 08.
		if (currentStageId == 1)
		{
			BackgroundController.GetInstance().initBackground01();
		}
		else if (currentStageId >= 2 && currentStageId < 19)
		{
			// Yields 2 to 6; the default case takes 6.
			int idx = Random.Range(2, 7);
			switch (idx)
			{
			case 2:
				BackgroundController.GetInstance().initBackground02();
				break;
			case 3:
				BackgroundController.GetInstance().initBackground03();
				break;
			case 4:
				BackgroundController.GetInstance().initBackground04();
				break;
			case 5:
				BackgroundController.GetInstance().initBackground05();
				break;
			default:
				BackgroundController.GetInstance().initBackground06();
				break;
			}
		}
		else if (currentStageId == 19)
		{
			BackgroundController.GetInstance().initBackground07();
		}
		else
		{
			BackgroundController.GetInstance().initBackground08();
		}
	
		RotateSkyBox.setRotationOnOff(true);
	}

	public void unloadBackground()
	{
		BackgroundController.GetInstance().unloadBackground();
	}

	public void unloadAll()
	{
		GameManager.GetInstance().unloadStage();
		GameManager.GetInstance().unloadSamurai();
		EnemyContainerController.GetInstance().unloadEnemies();
		BackgroundController.GetInstance().unloadBackground();

		SoundPool.Clear();

		initITweenPaths();

		Resources.UnloadUnusedAssets();
	}

	public void unloadAllCharacter()
	{
		GameManager.GetInstance().unloadSamurai();
		EnemyContainerController.GetInstance().unloadEnemies();
	}

	public static Mode GetCurrentMode()
	{
		return currentMode;
	}

	public static void SetCurrentMode(Mode mo)
	{
		currentMode = mo;
	}

	public void setPause(bool pause)
	{
		if (pause)
		{
			// A zero time scale also stalls deltaTime-driven motion and the WaitForSeconds delays
			// below, which run on scaled time.
			Time.timeScale = 0.0f;
			GameData.isPause = true;
			CharacterMotion.isKeyEnabled = false;
		}
		else
		{
			Time.timeScale = 1.0f;
			GameData.isPause = false;
			CharacterMotion.isKeyEnabled = true;
		}
	}

	public void initGameMenuParams()
	{
		GameData.earnedMoney = 0;
		GUIManager.GetGameUI().updateMoneyText(0);
		// Needs GameData.samuraiSprite, so loadSamurai must run first.
		int nowHp = WeaponDataController.GetInstance().loadInGameWeaponHp(GameData.samuraiSprite.getCurrentKatana());
		GUIManager.GetGameUI ().updateHpText (nowHp);
		GameData.comboNum = 0;
		GameData.maxCombo = 0;
		GameData.spGauge = 0;
		GameData.missedCount = 0;
	}

	public void initITweenPaths()
	{
		// Fresh empty lists replace the old ones, dropping every registered path.
		KnightWrapper.pathList = new System.Collections.Generic.List<iTweenPath> ();
		ButterflyWrapper.pathList = new System.Collections.Generic.List<iTweenPath> ();
		QueenWrapper.pathList = new System.Collections.Generic.List<iTweenPath> ();
	}

	public void displayDeadEnd()
	{
		GUIManager.GetMenu ("Menu_Ending").GetComponent<Menu_Ending>().setEnding(Menu_Ending.endingType.deadEnd);
		StartCoroutine(waitForDeadEnd(2f));
	}

	public IEnumerator waitForDeadEnd(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		// Checked after the wait, so a player who left to the menu meanwhile gets no ending
		// screen.
		if (GameManager.GetCurrentMode() == Mode.Game)
		{
			GUIManager.Open ("Menu_Ending","Default");
		}
	}

	public void displayGameOver()
	{
		GUIManager.GetMenu("Menu_GameOverAndClear").GetComponent<Menu_GameOverAndClear>().menuType = Menu_GameOverAndClear.GameOverOrClearType.GAMEOVER;
		StartCoroutine(waitForGameOverPopup(2.0f));
	}

	IEnumerator waitForGameOverPopup(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		if (GameManager.GetCurrentMode() == Mode.Game)
		{
			GUIManager.Open ("Menu_GameOverAndClear","Default");
		}
	}

	public void waitAndDestroyAll(float waitSec)
	{
		// Title controls stay disabled until waitAndUnload has finished unloadAll.
		GUIManager.GetMenu("Menu_Title").GetComponent<Menu_Title>().ControllerEnabled = false;
		StartCoroutine(waitAndUnload(waitSec));
	}

	IEnumerator waitAndUnload(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		unloadAll();
		GUIManager.GetMenu("Menu_Title").GetComponent<Menu_Title>().ControllerEnabled = true;
	}
	
	public static IEnumerator waitAndEnableInput(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		CharacterMotion.isKeyEnabled = true;
	}

	public void fps()
	{
		t += Time.deltaTime;			//毎フレームの時間を記録.
		count++;								//flameの回数を記録.
		if(t >= 1.0f){								//1秒で到達.
			// 1秒ごとに実行.
			info = t + " : " + count + "count";			//情報を代入.
			t = 0.0f;									//再度1秒計測するようにt=0を代入.
			count = 0;								//flameの回数も0に.
			Debug.Log("FPS: " + info);
		}
	}
}
