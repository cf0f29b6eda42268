using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A singleton that hands out copies of prefabs: a copy that has been switched off is used again,
/// otherwise a new one is made. Clear destroys every copy.
/// </summary>
public abstract class EL_ObjectPool<T> : EL_Singleton<T> where T : EL_ObjectPool<T>
{
	// Each copy with the prefab it was made from.
	private static List<KeyValuePair<GameObject, GameObject>> sPool = new List<KeyValuePair<GameObject, GameObject>>();

	protected override void Initialize()
	{
		sPool = new List<KeyValuePair<GameObject, GameObject>>();
	}

	public static GameObject Generate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		foreach (KeyValuePair<GameObject, GameObject> entry in sPool)
		{
			if (entry.Key == prefab && entry.Value != null && !entry.Value.activeSelf)
			{
				entry.Value.transform.position = position;
				entry.Value.transform.rotation = rotation;
				entry.Value.SetActive(true);
				return entry.Value;
			}
		}

		GameObject copy = Instantiate(prefab, position, rotation) as GameObject;
		sPool.Add(new KeyValuePair<GameObject, GameObject>(prefab, copy));
		return copy;
	}

	public static void Clear()
	{
		foreach (KeyValuePair<GameObject, GameObject> entry in sPool)
		{
			if (entry.Value != null)
			{
				Destroy(entry.Value);
			}
		}
		sPool.Clear();
	}
}
