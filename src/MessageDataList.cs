/*
 * Maps each MessageData id to its index in dataArray so getData can find a message by id.
 * initIdArrayPosHash must run first and builds the table only once.
 */
using UnityEngine;
using System.Collections;

public class MessageDataList : MonoBehaviour {
	
	private Hashtable idArrayPosHash;
	
	public MessageData[] dataArray;
	
	public void Awake () {
	}
	
	// Use this for initialization
	public void Start () {
	
	}

	public void initIdArrayPosHash(){
		if(null == idArrayPosHash){
			idArrayPosHash = new Hashtable();
			for(int index=0; index < dataArray.Length; index++){
				// Hashtable.Add throws on a duplicate id.
				idArrayPosHash.Add(dataArray[index].id, index);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash(){
		return idArrayPosHash;
	}
	
	public MessageData getData(int id){
		// An unknown id, or a call before the table is built, throws here.
		int pos = (int)(idArrayPosHash[id]);
		return dataArray[pos];
	}
}
