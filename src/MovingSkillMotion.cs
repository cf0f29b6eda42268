/*
 * Moves a skill projectile and removes it. It gets one push to the right at Start. Each frame it
 * is destroyed once it passes 1.2 viewport widths, or falls below y -230 (first spawning a
 * particle prefab and shaking the screen), or its SkillDamage counts reach the damage or kill
 * limits.
 */
using UnityEngine;

public class MovingSkillMotion : MonoBehaviour {
	
	public int canDamageEnemyNum = 1;
	public int canKillEnemyNum = 1;
	
	public bool enableInitialForce = true;
	
	// Use this for initialization
	private void Start () {
		
		if(enableInitialForce) {
			transform.rigidbody.AddForce(Vector3.right*20000);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		Vector3 viewportPos = Camera.mainCamera.WorldToViewportPoint(transform.position);
		
		// Destroy takes effect after the frame, so the later checks in this Update still run.
		if(viewportPos.x > 1.2f){
			Destroy (gameObject);
		}
		
		if(transform.position.y < -230){
			GameObject prefabNormalPower = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/particle");
			GameObject normalPower = Instantiate(prefabNormalPower) as GameObject;
			normalPower.transform.position = transform.position;
			
			SkillEffectController.GetInstance().shakeScreen(1.0f);
			
			Destroy (gameObject);
		}
		
		SkillDamage skillDamageComp = GetComponent<SkillDamage>();
		// Needs a SkillDamage component on the same object.
		if(skillDamageComp.getDamagedNum() >= canDamageEnemyNum){
			Destroy (gameObject);
		}
		
		if(skillDamageComp.getKilledNum() >= canKillEnemyNum){
			Destroy (gameObject);
		}
	}
}
