/*
 * Holds one GUI button's callback target and method name. EX2D_GUIController calls InvokeCallBack
 * on release, which sends the method to CallBackClass with this button as its argument.
 */
using UnityEngine;

public class EX2D_Button : MonoBehaviour {

	public GameObject CallBackClass = null;
	public string MethodToInvoke = null;
	public Object PayloadObject;
	public string AliasName = null;

	public bool UseClickSound = false;
	public string ClickSoundName = null;
	
	public bool ButtonEnable = true;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//-----------------------------------------------------	
	public void InvokeCallBack() {
		if(false == ButtonEnable) {
			return;
		}
		
		if(CallBackClass != null && !string.IsNullOrEmpty(MethodToInvoke)) {
			// DontRequireReceiver means a missing method of that name raises no error.
			CallBackClass.SendMessage(MethodToInvoke, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
