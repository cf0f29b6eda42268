/*
 * Maps each level to its row index for one weapon's WeaponData. It is keyed by level, not id.
 * initIdArrayPosHash builds the table once, and getData(level) returns the row.
 */
using UnityEngine;
using System.Collections;

public class WeaponDataList : MonoBehaviour {
	
	private Hashtable idArrayPosHash;
	
	public WeaponData[] dataArray;
	
	public void Awake () {
	}
	
	// Use this for initialization
	public void Start () {
	
	}

	public void initIdArrayPosHash(){
		if(null == idArrayPosHash){
			idArrayPosHash = new Hashtable();
			for(int index=0; index < dataArray.Length; index++){
				idArrayPosHash.Add(dataArray[index].level, index);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash(){
		return idArrayPosHash;
	}
	
	public WeaponData getData(int level){
		// A level with no row throws, such as a saved level above the last row.
		int pos = (int)(idArrayPosHash[level]);
		return dataArray[pos];
	}
}
