using UnityEngine;

/// <summary>
/// One positioned line of text, looked up by id through MessageDataList.
/// </summary>
[System.Serializable]
public class MessageData {
	
	public int id;			// message Id for caller.
	public float x;			// X position where message appears.
	public float y;			// Y position where message appears.
	public int type;		// message appearing type.
	public string text;		// message text.
	
	/// <summary>
	/// Grid limits for message placement, in cells.
	/// </summary>
	public const int MAX_X_COUNT = 20;
	public const int MAX_Y_COUNT = 3;
	
	public void printData(){
		Debug.Log ( "[MessageData] id: " + id + ", x: " + x + ", y: " + y + ", type: " + type + ", text: " + text );
	}
	
}
