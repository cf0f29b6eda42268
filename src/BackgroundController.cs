/*
 * Builds and tears down stage backgrounds under this object. Each initBackgroundNN instantiates
 * one background prefab and a dust prefab, then records which background is active. Each frame,
 * Update reads that record and calls the matching update hook, unless nothing is loaded or the
 * game is paused. Prefabs come through PrefabResourceLoader's cache. unloadBackground clears the
 * record first, then destroys every child and the detached dust object.
 */
using UnityEngine;

public class BackgroundController : EL_Singleton<BackgroundController> {

	/// <summary>
	/// Resources folder prefix joined with a part name, e.g. "background03" becomes
	/// "Prefabs/Backgrounds/background03".
	/// </summary>
	public const string BGPARTSPATH = "Prefabs/Backgrounds/";

	public enum StageBackgroundNumber
	{
		BACKGROUNDNUM_NONE = 0,
		BACKGROUNDNUM_01 = 1,
		BACKGROUNDNUM_02 = 2,
		BACKGROUNDNUM_03 = 3,
		BACKGROUNDNUM_04 = 4,
		BACKGROUNDNUM_05 = 5,
		BACKGROUNDNUM_06 = 6,
		BACKGROUNDNUM_07 = 7,
		BACKGROUNDNUM_08 = 8
	}

	public Material sakuraMaterial;

	public Material snowMaterial;

	public Camera bgCamera;

	/// <summary>
	/// NONE is the default before any init and after unloadBackground, and makes Update return at
	/// once.
	/// </summary>
	private StageBackgroundNumber currentBgNum;

	/// <summary>
	/// Per-slot countdown timers in seconds for movingObject, indexed by its cumulativeTimePos;
	/// each index passed in must fit this array's length.
	/// </summary>
	public float[] cumulativeTimeBgObject;

	private GameObject dustObject;
	

	Vector3 tmpVector = new Vector3();

	protected override void Initialize ()
	{
	}
	
	// Update is called once per frame
	public void Update () {

		if (currentBgNum == StageBackgroundNumber.BACKGROUNDNUM_NONE || GameData.isPause)
		{
			return;
		}

		// Only backgrounds 01 to 03 are dispatched; 04 to 08 get no per-frame call.
		if (currentBgNum == StageBackgroundNumber.BACKGROUNDNUM_01)
		{
			updateBackground01();
		}
		else if (currentBgNum == StageBackgroundNumber.BACKGROUNDNUM_02)
		{
			updateBackground02();
		}
		else if (currentBgNum == StageBackgroundNumber.BACKGROUNDNUM_03)
		{
			updateBackground03();
		}
	}
	
	public void initBackground01()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background01", transform, new Vector3(475.352f, 660.105f, 724.902f));

		// Dust is placed relative to this object and then unparented. Assigning Transform.parent
		// keeps the world position, and since the dust is no longer a child, unloadBackground must
		// destroy it separately.
		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;
		// Set after the objects exist, so Update never dispatches for a background whose prefabs
		// are not yet created.
		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_01;

	}
	
	public void updateBackground01()
	{
	}

	public void initBackground02()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background02", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_02;
	}

	public void updateBackground02()
	{
	}

	public void initBackground03()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background03", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;
		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_03;
	}

	public void updateBackground03()
	{
	}

	public void initBackground04()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background04", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_04;
	}
	
	public void updateBackground04()
	{

	}

	public void initBackground05()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background05", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_05;
	}
	
	public void updateBackground05()
	{

	}

	public void initBackground06()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background06", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_06;
	}
	
	public void updateBackground06()
	{
		
	}

	public void initBackground07()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background07", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_07;
	}
	
	public void updateBackground07()
	{
		
	}

	public void initBackground08()
	{
		instantiateFromPath(BackgroundController.BGPARTSPATH+"background08", transform, new Vector3(475.352f, 660.105f, 724.902f));

		dustObject = instantiateFromPath("Prefabs/Dust", transform, new Vector3(238.505f, -160.72f, 0));
		dustObject.transform.parent = null;

		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_08;
	}
	
	public void updateBackground08()
	{
		
	}

	/// <summary>
	/// Spawns a part whenever its slot's timer is zero or below, then rearms the timer to a random
	/// value within interval ±1. The timer drops by deltaTime on every call, including the spawning
	/// one, so with interval 5 spawns come about 4 to 6 seconds apart. With isYPosRandom, the
	/// viewport height is drawn from 0.6 to 0.95 instead of pos.y.
	/// </summary>
	void movingObject(int cumulativeTimePos, float interval, string bgObjectName, Vector3 pos, bool isYPosRandom)
	{
		if (cumulativeTimeBgObject[cumulativeTimePos] <= 0)
		{
			float yPos = pos.y;
			if (isYPosRandom)
			{
				yPos = Random.Range(0.6f, 0.95f);
			}
			Vector3 instancePos = getPosFromPercentage(pos.x, yPos, pos.z);
			instantiateFromPath( BGPARTSPATH + bgObjectName, transform, instancePos);
			cumulativeTimeBgObject[cumulativeTimePos] = Random.Range(interval-1, interval+1);
		}
		
		cumulativeTimeBgObject[cumulativeTimePos] -= Time.deltaTime;
	}

	GameObject instantiateFromPath(string path)
	{
		GameObject preObject = PrefabResourceLoader.GetInstance().loadPrefabFromPath(path);
		GameObject obj = Instantiate(preObject) as GameObject;
		
		return obj;
	}

	/// <summary>
	/// Parent is assigned before localPosition so initLocalPos is measured in parentObject's space.
	/// </summary>
	GameObject instantiateFromPath(string path, Transform parentObject, Vector3 initLocalPos)
	{
		GameObject obj = instantiateFromPath(path);
		obj.transform.parent = parentObject;
		obj.transform.localPosition = initLocalPos;

		return obj;
	}

	/// <summary>
	/// Converts viewport fractions (0 to 1 across the main camera) to a world point at depth
	/// ORIGIN_Z_POS plus zAdd. For example, (0.5, 0.8, 10) is horizontally centred, 80% up, and 510
	/// units from the camera.
	/// </summary>
	Vector3 getPosFromPercentage(float xPos, float yPos, float zAdd)
	{
		tmpVector.x = xPos;
		tmpVector.y = yPos;
		tmpVector.z = GameManager.ORIGIN_Z_POS + zAdd;
		Vector3 worldvalue = Camera.mainCamera.ViewportToWorldPoint(tmpVector);

		return worldvalue;
	}

	Vector3 getPosFromPercentage(Vector3 pos)
	{
		tmpVector.x = pos.x;
		tmpVector.y = pos.y;
		tmpVector.z = GameManager.ORIGIN_Z_POS + pos.z;
		Vector3 worldvalue = Camera.mainCamera.ViewportToWorldPoint(tmpVector);
		
		return worldvalue;
	}

	public void unloadBackground()
	{
		// Cleared first so Update stops dispatching while objects are destroyed.
		currentBgNum = StageBackgroundNumber.BACKGROUNDNUM_NONE;
		Transform[] transformArray = GetComponentsInChildren<Transform>();
		foreach (Transform tf in transformArray)
		{
			// GetComponentsInChildren also returns this object's own transform; skipping the one
			// carrying BackgroundController keeps the controller alive.
			if (tf.GetComponent<BackgroundController>() == null)
			{
				Destroy(tf.gameObject);
			}
		}

		Destroy(dustObject);
	}

	public void initSkyBoxRotation()
	{
		// Needs a RotateSkyBox component on bgCamera.
		bgCamera.GetComponent<RotateSkyBox>().initRotation();
	}
}
