/*
 * Serializable skill row with id, cost, name and attack, found by id through SkillDataList.
 * printData logs it.
 */
using UnityEngine;

[System.Serializable]
public class SkillData {
	
	public int id;
	public int activationCost;
	public string name;
	public int attack;
	
	public void printData(){
		Debug.Log ( "[SkillData] id: " + id  + ", activationCost: " + activationCost + ", name: " + name  + ", attack: " + attack 
		);
	}

}
