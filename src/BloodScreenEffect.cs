/*
 * Spawns seven blood splats, one per frame, at random screen points 490 units in front of the main
 * camera, then destroys itself on the frame after the seventh.
 */
using UnityEngine;

public class BloodScreenEffect : MonoBehaviour {
	
	private const int BLOOD_DISPLAY_NUM = 7;
	
	private int crntNum;
	
	// Update is called once per frame
	public void Update () {
		if(crntNum < BLOOD_DISPLAY_NUM){
			GameObject bloodEffect = instantiateBloodEffect ();
			// Viewport x and y in 0..1 span the whole screen.
			bloodEffect.transform.position = Camera.mainCamera.ViewportToWorldPoint(new Vector3(Random.Range(0.0f, 1.0f), 
																								Random.Range(0.0f, 1.0f), 490));
			
			crntNum++;
		} else {
			Destroy(this.gameObject);
		}
	}
	
	public static GameObject instantiateBloodEffect(){
		GameObject bloodEffecPrefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodEffect");
		GameObject effectBlood = Instantiate(bloodEffecPrefab) as GameObject;
		
		return effectBlood;
	}
}
