// Stand-in for iTween's path component: a named list of world points, found by name once its
// object is active.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly List<iTweenPath> paths = new List<iTweenPath>();

	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable()
	{
		if (!paths.Contains(this))
		{
			paths.Add(this);
		}
	}

	/// <summary>
	/// The nodes of the live path of that name, any case; null when there is none.
	/// </summary>
	public static Vector3[] GetPath(string requestedName)
	{
		paths.RemoveAll(p => p == null);
		iTweenPath path = paths.Find(p => p.pathName.ToLower() == requestedName.ToLower());
		return path == null ? null : path.nodes.ToArray();
	}

	public static Vector3[] GetPathReversed(string requestedName)
	{
		Vector3[] nodes = GetPath(requestedName);
		if (nodes != null)
		{
			System.Array.Reverse(nodes);
		}
		return nodes;
	}
}
