/*
 * Keeps game-wide settings and progress in PlayerPrefs, and keeps per-run state in static fields
 * that the menus and popups share. Money, kills, equipped weapon, weapon levels and sound flags
 * are each read with a default. Each setter writes its value and then calls PlayerPrefs.Save. The
 * high-score table lives in the static scoreComboList. Initialize fills it from the indexed
 * Score_/Combo_ keys. saveScoreCombo adds an entry, sorts the list by score from highest down,
 * trims it to SCORELIST_NUM and rewrites every remaining slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData : EL_Singleton<GameData> {
	public const string SAMURAI_HP = "samuraiHP";
	public const string MONEY = "money";
	public const string KILLS = "kills";
	public const string USESE = "UseSE";
	public const string USEBGM = "UseBGM";
	public const string EQUIPED_WEAPON = "EquippedWeapon";
	
	public const int MAX_HP = 99;
	public const int MAX_MONEY = 999999;
	public const int SCORELIST_NUM = 10;
			
	public SkillDataList skillDataList;
	public StageDataList stageDataList;
	public MessageDataList messageDataList;
	public static SamuraiWrapper samuraiSprite;
	public static float speed = 1f;
	public static bool isPause = true;
	
	/// <summary>
	/// These static per-run values are read and written by other classes. Popup_Message takes its
	/// dialog lists from currentStage. earnedMoney and maxCombo become the score and combo saved
	/// when a run returns to the title.
	/// </summary>
	public static int currentStageId = 1;
	public static StageData currentStage;
	public static int totalkill;
	public static List<ScoreCombo> scoreComboList = new List<ScoreCombo>();
	public static int comboNum;
	public static int earnedMoney;
	public static int cumulativeDmg;
	public static int maxCombo;
	public static float spGauge = 0f;
	public static int missedCount = 0;
	
	protected override void Initialize () {
		loadScoreCombo();
	}
	
	void Start () {
	}

	/*
	 * お金を取得する
	 */
	public int getMoney(){
		// With no stored value, the balance starts at 500. The clamp keeps any stored value inside
		// 0..MAX_MONEY.
		int money = PlayerPrefs.GetInt(GameData.MONEY, 500);
		return Mathf.Clamp(money, 0, MAX_MONEY);
	}
	
	/*
	 * お金を保存
	 */
	public void setMoney(int money){
		// Because of this clamp, overspending stores 0 and overflow stores the cap. For example,
		// 999990 plus 20 gives 1000010, which is saved as 999999.
		int mon = Mathf.Clamp(money, 0, MAX_MONEY);
		PlayerPrefs.SetInt(MONEY, mon);
    	PlayerPrefs.Save();
	}
	
	/*
	 * お金を加算する
	 */
	public void addMoney(int money){
		int crntMoney = getMoney() + money;
		setMoney(crntMoney);
	}

	/*
	 *  お金を減算する
	 */
	public void decrementMoney(int cost){
		// A cost larger than the balance saves 0 rather than a negative amount, because setMoney
		// clamps the result.
		setMoney(getMoney () - cost);
	}

	/*
	 * 殲滅数を取得する
	 */
	public int getKills(){
		return PlayerPrefs.GetInt(GameData.KILLS, 0);
	}
	
	/*
	 * 殲滅数を保存
	 */
	public void setKills(int kills){
		PlayerPrefs.SetInt(KILLS, kills);
    	PlayerPrefs.Save();
	}
	
	/*
	 * 殲滅数を加算する
	 */
	public void incrementKills(){
		int crntKills= getKills();
		setKills(crntKills + 1);
	}

    public WeaponData getWeaponData(int katanaType){
		return WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
    }

	public void setWeaponDataLevel(int weaponType, int level){
		// The key is the controller's prefix followed by the weapon type number, so each weapon
		// type keeps its own saved level.
		PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_PREFIX+weaponType, level);
    	PlayerPrefs.Save();
	}
	
	public int getEquippedWeapon(){
		return PlayerPrefs.GetInt(EQUIPED_WEAPON, 0);
	}

	public void setEquippedWeapon(int katanaType){
		PlayerPrefs.SetInt(EQUIPED_WEAPON, katanaType);
    	PlayerPrefs.Save();
	}
	
	public bool getUseSE()
	{
		// A missing key counts as on. Any stored value other than 1 counts as off.
		int val = PlayerPrefs.GetInt(USESE, 1);
		if(1 == val){
			return true;
		}
		return false;
	}
	public void setUseSE(int use){
		PlayerPrefs.SetInt(USESE, use);
    	PlayerPrefs.Save();
	}
	
	public bool getUseBGM()
	{
		int val = PlayerPrefs.GetInt(USEBGM, 1);
		if(1 == val){
			return true;
		}
		return false;
	}
	public void setUseBGM(int use){
		PlayerPrefs.SetInt(USEBGM, use);
    	PlayerPrefs.Save();
	}
	public void saveScoreCombo( int score, int combo ){
		// The new entry is sorted in first, so writing slot i from index 0 stores the keys in rank
		// order, with the best score in Score_0/Combo_0.
		scoreComboList.Add(new ScoreCombo(score, combo));
		sortScoreComboList();
		for(int i=0; i<scoreComboList.Count; i++){
			int scoreData = scoreComboList[i].score;
			int comboData = scoreComboList[i].combo;
			string scoreName = "Score_"+i;
			PlayerPrefs.SetInt(scoreName, scoreData);
			string comboName = "Combo_"+i;
			PlayerPrefs.SetInt(comboName, comboData);
		}
    	PlayerPrefs.Save();
	}
	
	/*
	 * スコアリストのソート
	 */
	private void sortScoreComboList(){
		
		// The comparison is reversed (score2 against score1), which sorts from highest score down.
		// Combo plays no part in the ordering.
		scoreComboList.Sort((ScoreCombo score1, ScoreCombo score2) => score2.score.CompareTo(score1.score));
		
		// 最大個数以下の場合は除外しない
		int max = SCORELIST_NUM;
		if(scoreComboList.Count < SCORELIST_NUM){
			max = scoreComboList.Count;
		}
		
		// GetRange copies the first max entries into a new list and reassigns the static field.
		// For example, 11 entries keep the top 10, and 4 entries keep all 4.
		scoreComboList = scoreComboList.GetRange(0, max);
	}
	public void loadScoreCombo(){
		// Clearing first stops repeated loads from duplicating entries.
		scoreComboList.Clear();
		for(int i=0; i<SCORELIST_NUM; i++){
			string scoreName = "Score_"+i;
			
			// キーが存在する場合にセットする
			if(PlayerPrefs.HasKey(scoreName))
			{
				// Combo_i is read only when Score_i exists. A missing combo key reads as 0.
				int score = PlayerPrefs.GetInt(scoreName);
				string comboName = "Combo_"+i;
				int combo = PlayerPrefs.GetInt(comboName);
				scoreComboList.Add( new ScoreCombo( score, combo ) );				
			}
		}
		sortScoreComboList();
	}
	public void dispScoreList(){
		for(int i=0; i<scoreComboList.Count; i++){
			Debug.Log(scoreComboList[i].ToString());
		}
	}
}
