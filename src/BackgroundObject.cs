using UnityEngine;

public class BackgroundObject : MonoBehaviour {
	public float speedMultiplier = 1.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		move ();
		// Viewport x -1 lies one screen width beyond the left edge. This check still runs while
		// paused.
		if(Camera.mainCamera.WorldToViewportPoint(transform.position).x < -1.0f){
			Object.Destroy(gameObject);
		}
	}
	
	public void move()
	{
		if (GameData.isPause == true)
			return;
		
		transform.Translate(transform.right * -1.0f * speedMultiplier);
	}
	
}
