/*
 * Caches prefabs loaded from Resources by path, so each path is loaded once and later requests
 * return the stored object. destroyAll empties the cache, so the next request for a path loads it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabResourceLoader : EL_Singleton<PrefabResourceLoader> 
{	

	static Dictionary<string, GameObject> prefabDictionary;

	protected override void Initialize ()
	{
		prefabDictionary = new Dictionary<string, GameObject>();
	}	

	public GameObject loadPrefabFromPath(string path)
	{
		GameObject preObject = null;
		if (!prefabDictionary.ContainsKey(path))
		{
			preObject = Resources.Load(path, typeof(GameObject)) as GameObject;
			prefabDictionary.Add(path, preObject);
		}
		else
		{
			preObject = prefabDictionary[path];
		}

		return preObject;
	}

	public void destroyAll()
	{
		prefabDictionary.Clear();
	}
}
