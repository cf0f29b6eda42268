// Stand-in for the SmoothMoves bone-animation kit: a BoneAnimation plays the named clips of the
// Animation component beside it (length, wrap mode, speed), one at a time with a queue, and sends
// its user triggers (clip, bone, frame) to the registered delegates as a clip passes their frame.
// Bones are child objects found by name; a replaced bone texture is only recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	/// <summary>
	/// A trigger set on a clip's frame, and what its delegates receive.
	/// </summary>
	[Serializable]
	public class UserTriggerEvent
	{
		public string animationName;
		public string boneName;
		public int frame;
	}

	/// <summary>
	/// Which texture a bone wears instead of its own.
	/// </summary>
	[Serializable]
	public class TextureSearchReplace
	{
		public string searchTexture;
		public string replaceTexture;
	}

	public class BoneAnimation : MonoBehaviour
	{
		public float frameRate = 30f;
		public List<UserTriggerEvent> userTriggers = new List<UserTriggerEvent>();

		[NonSerialized] public readonly Dictionary<string, TextureSearchReplace> replacedTextures = new Dictionary<string, TextureSearchReplace>();
		[NonSerialized] readonly List<UserTriggerDelegate> delegates = new List<UserTriggerDelegate>();
		[NonSerialized] readonly List<string> queue = new List<string>();
		[NonSerialized] string current;
		[NonSerialized] float clipTime;

		void Awake()
		{
			if (animation != null && animation.playAutomatically && !string.IsNullOrEmpty(animation.clip))
			{
				Begin(animation.clip);
			}
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate)
		{
			delegates.Add(triggerDelegate);
		}

		public bool IsPlaying(string clipName)
		{
			return current == clipName;
		}

		/// <summary>
		/// Plays the clip now, dropping the queue; a clip already playing goes on from where it is.
		/// </summary>
		public void CrossFade(string clipName)
		{
			queue.Clear();
			if (current != clipName)
			{
				Begin(clipName);
			}
		}

		/// <summary>
		/// Plays the clip once the ones before it end, or now when nothing plays.
		/// </summary>
		public void CrossFadeQueued(string clipName)
		{
			if (current == null)
			{
				Begin(clipName);
			}
			else
			{
				queue.Add(clipName);
			}
		}

		public void Stop()
		{
			queue.Clear();
			current = null;
		}

		public Transform GetBoneTransform(string boneName)
		{
			return FindBone(transform, boneName);
		}

		static Transform FindBone(Transform parent, string boneName)
		{
			foreach (Transform child in parent)
			{
				if (child.name == boneName)
				{
					return child;
				}
				Transform found = FindBone(child, boneName);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public void ReplaceBoneTexture(string boneName, TextureSearchReplace replacement)
		{
			replacedTextures[boneName] = replacement;
		}

		void Begin(string clipName)
		{
			current = animation != null && animation[clipName] != null ? clipName : null;
			clipTime = -0.0001f;
		}

		void Update()
		{
			if (current == null)
			{
				return;
			}
			AnimationState state = animation[current];
			string playing = current;
			float before = clipTime;
			clipTime += Time.deltaTime * state.speed;
			bool ended = state.wrapMode != WrapMode.Loop && clipTime >= state.length;
			if (!Fire(playing, before, Math.Min(clipTime, state.length)))
			{
				return;
			}
			if (state.wrapMode == WrapMode.Loop && clipTime >= state.length && state.length > 0f)
			{
				clipTime -= state.length;
				Fire(playing, -0.0001f, clipTime);
			}
			else if (ended)
			{
				current = null;
				if (queue.Count > 0)
				{
					string next = queue[0];
					queue.RemoveAt(0);
					Begin(next);
				}
			}
		}

		/// <summary>
		/// Sends the triggers of the clip between two times; false when a delegate changed the clip.
		/// </summary>
		bool Fire(string clipName, float from, float to)
		{
			foreach (UserTriggerEvent trigger in userTriggers.ToArray())
			{
				float at = trigger.frame / frameRate;
				if (trigger.animationName != clipName || at <= from || at > to)
				{
					continue;
				}
				foreach (UserTriggerDelegate d in delegates.ToArray())
				{
					d(trigger);
					if (current != clipName || clipTime < to)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
