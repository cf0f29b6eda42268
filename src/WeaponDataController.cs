/*
 * Singleton that reads weapon stats and saved levels, and tracks one hit-point pool for the
 * current play. A weapon type is the integer value of WeaponData.AttrType. It serves both as an
 * index into weaponDataListList and to pick the PlayerPrefs key holding that weapon's level, which
 * defaults to 1. initInGameWeaponHp fills the pool, and the HP methods read and change it whatever
 * katanaType they receive.
 */
using UnityEngine;

public class WeaponDataController : EL_Singleton<WeaponDataController> {
	
	public const string WEAPONLEVEL_PREFIX		= "WeaponLvl_";
	/// <summary>
	/// The keys come out as "WeaponLvl_0", "WeaponLvl_1" and "WeaponLvl_2".
	/// </summary>
	public static string WEAPONLEVEL_FIRE		= WEAPONLEVEL_PREFIX + (int)WeaponData.AttrType.FIRE;
	public static string WEAPONLEVEL_WATER		= WEAPONLEVEL_PREFIX + (int)WeaponData.AttrType.WATER;
	public static string WEAPONLEVEL_LIGHTENING = WEAPONLEVEL_PREFIX + (int)WeaponData.AttrType.LIGHTENING;
	
//-------------------------------------------------------------------------------	
	private int inGameHp;
	private int maxInGameHp;
	
	public WeaponDataList[] weaponDataListList;
	
	protected override void Initialize () {
	}
	
	// get current weapon data with weapon type
	public WeaponData getCurrentWeaponData(int katanaType){
		int crntLevel = getCurrentWeaponLevel(katanaType);
		
		WeaponDataList weaponDataList = weaponDataListList[katanaType];
		
		// Builds the list's table on first use, so callers need not initialize each list.
		weaponDataList.initIdArrayPosHash();
		WeaponData wepData = weaponDataList.getData(crntLevel);
		
		return wepData;
	}
	
	public WeaponData getCurrentWeaponData(int katanaType, int level){
		WeaponDataList weaponDataList = weaponDataListList[katanaType];
		weaponDataList.initIdArrayPosHash();
		WeaponData wepData = weaponDataList.getData(level);
		return wepData;
	}
	
	
	/// <summary>
	/// buyOrUpgrade 0 means buying, at ten times the row's cost. Any other value means upgrading,
	/// at plain cost. A level below 1 picks level 1 when buying and the saved level when upgrading.
	/// Example: a cost of 50 at level 2 gives a default buy price of 500 and an upgrade price of
	/// 50.
	/// </summary>
	public int getWeaponPrice(int katanaType, int buyOrUpgrade, int level=2){
		if(0 == buyOrUpgrade){
			if(level < 1) {
				return getCurrentWeaponData(katanaType, 1).cost * 10;	
			}
			else return getCurrentWeaponData(katanaType, level).cost * 10;	
		}
		else {
			if(level < 1) {
				return getCurrentWeaponData(katanaType).cost;
			}
			else return getCurrentWeaponData(katanaType, level).cost;
		}
	}
	
	
	public int getCurrentWeaponLevel(int katanaType){
		int level = 1;
		
		// An unknown type matches no case and keeps level 1.
		switch (katanaType) {
			case (int)WeaponData.AttrType.FIRE:
				level = PlayerPrefs.GetInt(WEAPONLEVEL_FIRE, 1);
				break;
			case (int)WeaponData.AttrType.WATER:
				level = PlayerPrefs.GetInt(WEAPONLEVEL_WATER, 1);
				break;
			case (int)WeaponData.AttrType.LIGHTENING:
				level = PlayerPrefs.GetInt(WEAPONLEVEL_LIGHTENING, 1);
				break;
		}
		return level;
	}
	
	/// <summary>
	/// FIRE is always owned. The other types count as owned once their level key exists, and
	/// unknown types return false.
	/// </summary>
	public bool hasWeapon(int katanaType){
		bool ret = false;
		switch (katanaType) {
			case (int)WeaponData.AttrType.FIRE:
				return true;
			case (int)WeaponData.AttrType.WATER:
				return PlayerPrefs.HasKey(WEAPONLEVEL_WATER);
			case (int)WeaponData.AttrType.LIGHTENING:
				return PlayerPrefs.HasKey(WEAPONLEVEL_LIGHTENING);
		}
		return ret;
	}
	
	public string getWeaponName(int katanaType){
		string katanaName = string.Empty;
		switch (katanaType) {
			case (int)WeaponData.AttrType.FIRE:
				katanaName = "Kagemitsu";
				break;
			case (int)WeaponData.AttrType.WATER:
				katanaName = "Masamune";
				break;
			case (int)WeaponData.AttrType.LIGHTENING:
				katanaName = "Mikadukimaru";
				break;
		}
		return katanaName;
	}
	
	public string getWeaponFullName(int katanaType){
		string katanaFullName = string.Empty;
		switch (katanaType) {
			case (int)WeaponData.AttrType.FIRE:
				katanaFullName = "Ignis, Sword of Flame";
				break;
			case (int)WeaponData.AttrType.WATER:
				katanaFullName = "Aqua, Sword of Water";
				break;
			case (int)WeaponData.AttrType.LIGHTENING:
				katanaFullName = "Raijin, Sword of Lightening";
				break;
		}
		return katanaFullName;
	}
	
	public void initInGameWeaponHp(){
		
		int wepCount = weaponDataListList.Length;
		int totalHp = 0;
		
		// Loops over list indices, so weaponDataListList must be ordered by AttrType value.
		for(int i=0; i < wepCount; i++){
			if(hasWeapon(i)){
				
				WeaponData wepData = getCurrentWeaponData(i);
				// The pool grows by each weapon's level, not its health field. Example: FIRE at
				// level 3 and WATER at level 2, without LIGHTENING, gives 5.
				totalHp += wepData.level;
			}
		}
		
		inGameHp = totalHp;
		maxInGameHp = inGameHp;
	}
	
	public int loadInGameWeaponHp(int katanaType){
		return inGameHp;
	}
	
	public int damaageInGameWeaponHp(int dmg){
		inGameHp -= dmg;
		// Keeps the pool between 0 and 9999999. A negative dmg raises it.
		inGameHp = Mathf.Clamp(inGameHp, 0, 9999999);
		return inGameHp;
	}
	
	public int getMaxHpOnWeapon(int katanaType){
		return maxInGameHp;
	}
	
	/// <summary>
	/// Not clamped, and maxInGameHp is left unchanged.
	/// </summary>
	public void setInGameWeaponHp(int katanaType, int newHp){
		inGameHp = newHp;
	}
}
