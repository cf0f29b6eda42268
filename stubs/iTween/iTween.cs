// Stand-in for the iTween plug-in: tweens of scale, position (to a point or along a path of
// points), shakes and values, with easing, Pause/Resume per object, onupdate and oncomplete sent
// with SendMessage. Each tween is a component on its object and runs in game time; a new tween of
// the same kind on an object replaces the running one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	string kind;
	Hashtable args;
	float duration;
	float elapsed;
	EaseType easeType;
	bool isLocal;
	bool paused;
	bool finished;
	Vector3 from;
	Vector3 to;
	Vector3[] path;
	float fromValue;
	float toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "scale", args);
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args["scale"];
	}

	/// <summary>
	/// To "position", or along "path" from its first point (movetopath false); world space unless
	/// "islocal".
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "move", args);
		tween.path = args["path"] as Vector3[];
		if (tween.path == null)
		{
			tween.path = new Vector3[] { tween.Position(), (Vector3)args["position"] };
		}
		else if (args.ContainsKey("movetopath") && (bool)args["movetopath"])
		{
			List<Vector3> points = new List<Vector3>(tween.path);
			points.Insert(0, tween.Position());
			tween.path = points.ToArray();
		}
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		ShakePosition(target, Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Random offsets up to "amount" that fade out, ending where it started.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "shake", args);
		tween.from = tween.Position();
		tween.to = (Vector3)args["amount"];
	}

	/// <summary>
	/// Sends "onupdate" with each value from "from" to "to".
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, "value", args);
		tween.fromValue = (float)args["from"];
		tween.toValue = (float)args["to"];
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = false;
		}
	}

	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.kind == kind)
			{
				running.finished = true;
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		return tween;
	}

	Vector3 Position()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void SetPosition(Vector3 position)
	{
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	void Update()
	{
		if (paused || finished)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(t, Ease(t));
		if (t >= 1f)
		{
			finished = true;
			Destroy(this);
			if (args.ContainsKey("oncomplete"))
			{
				GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Apply(float t, float eased)
	{
		switch (kind)
		{
		case "scale":
			transform.localScale = Vector3.Lerp(from, to, eased);
			break;
		case "move":
			SetPosition(PointOnPath(eased));
			break;
		case "shake":
			Vector3 amount = to * (1f - t);
			SetPosition(t >= 1f ? from : from + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)));
			break;
		case "value":
			float value = fromValue + (toValue - fromValue) * eased;
			GameObject receiver = args.ContainsKey("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
			receiver.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}

	/// <summary>
	/// The point at a fraction of the path's whole length, straight between its points.
	/// </summary>
	Vector3 PointOnPath(float fraction)
	{
		float total = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			total += Vector3.Distance(path[i - 1], path[i]);
		}
		float left = fraction * total;
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (left <= segment && segment > 0f)
			{
				return Vector3.Lerp(path[i - 1], path[i], left / segment);
			}
			left -= segment;
		}
		return path[path.Length - 1];
	}

	static float Pow2(float exponent)
	{
		return (float)System.Math.Pow(2.0, exponent);
	}

	float Ease(float t)
	{
		switch (easeType)
		{
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeOutQuad:
			return -t * (t - 2f);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		case EaseType.easeInExpo:
			return t <= 0f ? 0f : Pow2(10f * (t - 1f));
		case EaseType.easeOutExpo:
			return t >= 1f ? 1f : 1f - Pow2(-10f * t);
		case EaseType.easeInOutExpo:
			return t < 0.5f ? Pow2(20f * t - 10f) / 2f : (2f - Pow2(-20f * t + 10f)) / 2f;
		default:
			return t;
		}
	}
}
