/*
 * Spins the object about y at 1.2 degrees per second unless the game is paused or the static
 * enable flag is off. That flag is shared by every instance.
 */
using UnityEngine;

public class RotateSkyBox : MonoBehaviour {
	
	public const float ROTATION_MULTIPLIER = 1.2f;
	public static bool enable = true;
	private Vector3 rotationVec = Vector3.zero;
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
		
		if(GameData.isPause || !enable){
			return;
		}
		
		rotationVec.y += Time.deltaTime * ROTATION_MULTIPLIER;
		transform.localRotation = Quaternion.Euler(rotationVec);
	}
	
	public void initRotation(){
		rotationVec = Vector3.zero;
		transform.localRotation = Quaternion.Euler(rotationVec);
		// Also stops every instance until setRotationOnOff(true) is called.
		enable = false;
	}
	
	public static void setRotationOnOff(bool enable){
		RotateSkyBox.enable = enable;
	}
}
