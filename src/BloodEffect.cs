/*
 * Plays one blood splat. It picks a random frame and rotation, then grows to 1.8x scale in 0.2 s.
 * It then shrinks toward 1.3x over one second. If disappear is set, a value tween drives the
 * sprite alpha from 1 to 0 and the object is destroyed when the scale tween ends. Both iTween
 * callbacks are looked up by method name.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour {
	
	private const int BLOODTYPE_NUM = 4;
	private const float BLOOD_FIRST_SCALE = 1.8f;
	private const float BLOOD_SECOND_SCALE = 1.3f;
	
	private float alpha;
	
	public exSpriteAnimation bloodAnimation;
	
	public bool disappear = true;
	
	// Use this for initialization
	private void Start () {
		alpha = 0;
		// The int overload of Random.Range excludes its upper bound, so the frame index is 0 to 3.
		bloodAnimation.SetFrame("BloodAnimation", Random.Range(0, BLOODTYPE_NUM));
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(0.0f, 360.0f)));
		
		iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(BLOOD_FIRST_SCALE, BLOOD_FIRST_SCALE, BLOOD_FIRST_SCALE),
											   "oncompletetarget", gameObject, "oncomplete", "firstScaleCompleted"));
		
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	private void firstScaleCompleted(){
		
		iTween.ScaleTo(gameObject, iTween.Hash("time", 1.0f, "scale", new Vector3(BLOOD_SECOND_SCALE, BLOOD_SECOND_SCALE, BLOOD_SECOND_SCALE),
											   "a", 0.0f, "oncompletetarget", gameObject, "oncomplete", "destroyBloodEffect"));
		
		// With disappear off, the splat stays at 1.3x scale, fully opaque and alive.
		if(true == disappear) {
			iTween.ValueTo(gameObject, iTween.Hash("time", 1.0f, "from", 1.0f, "to", 0.0f,
												   "onupdatetarget", gameObject, "onupdate", "alphaChange", "onupdateparams", alpha));
		}
	}
	
	private void destroyBloodEffect(){
		if(true == disappear) {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Called by name on each tween step with the current value, going from 1 down to 0.
	/// </summary>
	private void alphaChange(float alpha){
		GetComponent<exSprite>().color = new Color(1.0f, 1.0f, 1.0f, alpha);
	}
}
