using UnityEngine;

/// <summary>
/// The scene's one instance of T. GetInstance finds it in the scene, or makes it when there is
/// none; Initialize runs once, on Awake, before any Start.
/// </summary>
public abstract class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T instance;

	private bool initialized = false;

	public static T GetInstance()
	{
		// A destroyed instance counts as none, so a new one is looked up.
		if (instance == null)
		{
			instance = (T)FindObjectOfType(typeof(T));
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			instance.InitializeOnce();
		}
		return instance;
	}

	protected void Awake()
	{
		if (instance == null)
		{
			instance = (T)this;
		}
		InitializeOnce();
	}

	private void InitializeOnce()
	{
		// GetInstance may reach an instance before its own Awake; either way Initialize runs once.
		if (!initialized)
		{
			initialized = true;
			Initialize();
		}
	}

	protected virtual void Initialize()
	{
	}
}
