using UnityEngine;

/// <summary>
/// Destroys after destroyTime seconds of unpaused play; time stops while the game or all enemies
/// are paused.
/// </summary>
public class TimeDestroy : MonoBehaviour {
	
	[SerializeField]
	private float cumulativeTime;
	
	public float destroyTime = 20.0f;
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
		
		if(GameData.isPause 
		|| EnemyContainerController.GetInstance().isPauseAllEnemies)
		{
			return;
		}
		
		cumulativeTime += Time.deltaTime;
		if(cumulativeTime >= destroyTime){
			Destroy(gameObject);
		}
	}
}
