/*
 * Grows a rune from zero to half scale in 0.6 s, then shrinks it to 0.05 in another 0.6 s and
 * destroys it, spinning it each frame meanwhile. The iTween callbacks are looked up by method
 * name.
 */
using UnityEngine;

public class MagicRuneEffect : MonoBehaviour {
	
	private Quaternion tmpRotation;
	
	// Use this for initialization
	private void Start () {
		
		tmpRotation = Quaternion.Euler (Vector3.zero);
		transform.localScale = Vector3.zero;
		
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.6f, "scale", new Vector3(0.5f, 0.5f, 0.5f),
											   "oncompletetarget", gameObject, "oncomplete", "scaleDown"));
	}
	
	// Update is called once per frame
	private void Update () {
		// Raises the quaternion's raw z component by 2 per second, not an Euler angle.
		tmpRotation.z += Time.deltaTime * 2.0f;
		transform.localRotation = tmpRotation;
	}
	
	private void scaleDown(){
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.6f, "scale", new Vector3(0.05f, 0.05f, 0.05f),
											   "oncompletetarget", gameObject, "oncomplete", "onConpleteScale"));
	}
	
	private void onConpleteScale(){
		Destroy(gameObject);
	}
}
