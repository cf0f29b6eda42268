/*
 * Serializable weapon stats for one level. The enum's integer values also serve as weapon type
 * indexes, and getSkillData resolves skillId through GameData's skill list.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData {
	public enum AttrType {
		FIRE,
		WATER,
		LIGHTENING
	};
	
	public int level;
	public int attack;
	public int health;
	public float speed;
	public int cost;
	public int skillId;
	
	public SkillData getSkillData(){
		return GameData.GetInstance().skillDataList.getData(skillId);
	}
	
	public void printData(){
		Debug.Log ( "[WeaponData] level: " + level + ", attack: " + attack + ", health: " + health + ", speed: " + speed
					+ ", cost: " + cost + ", skillId: " + skillId
		);
	}
}
