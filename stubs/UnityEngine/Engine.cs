// Stand-in for the Unity player's frame loop, driven by player/: the scene's objects, Awake/OnEnable
// when a component first becomes active, Start before its first Update, Update each frame,
// coroutines in game time, the end-of-frame Destroy, SendMessage and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the stubbed objects frame by frame: Awake and OnEnable when a component first becomes
	/// active, Start and then Update, coroutines, and the end-of-frame Destroy, with SendMessage
	/// and Instantiate done by reflection. Unlike Unity, this class calls no LateUpdate, OnDisable
	/// or OnDestroy. Deactivating an object only stops its coroutines, and destroying it only marks
	/// and unlinks it.
	/// </summary>
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>
		/// While the scene is being built, components wait for EndLoading to wake.
		/// </summary>
		public static bool loading;

		public static void BeginLoading()
		{
			loading = true;
		}

		/// <summary>
		/// Wakes every active component of the built scene, in the order they were made.
		/// </summary>
		public static void EndLoading()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					Wake(go);
				}
			}
		}

		/// <summary>
		/// One frame: physics and triggers, Start for new scripts, Update, coroutines, then the
		/// objects destroyed during the frame go.
		/// </summary>
		public static void Frame()
		{
			Time.Advance();
			Physics.Step();

			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.started && IsLive(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.started && IsLive(b))
				{
					if (b.update == null)
					{
						MethodInfo m = FindMethod(b.GetType(), "Update");
						b.update = m != null && m.GetParameters().Length == 0 ? (Action)m.CreateDelegate(typeof(Action), b) : delegate { };
					}
					Run(b.update, b);
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed)
				{
					co.done = true;
				}
				else if (Time.frameCount >= co.resumeFrame && Time.now >= co.resumeAt - 1e-9)
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);

			foreach (KeyValuePair<Object, double> entry in pendingDestroy.ToArray())
			{
				if (entry.Value <= Time.now + 1e-9)
				{
					pendingDestroy.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
			Input.EndFrame();
		}

		static bool IsLive(Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Run(Action action, Object context)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e, context);
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Added(Component component)
		{
			Behaviour b = component as Behaviour;
			if (b == null)
			{
				return;
			}
			behaviours.Add(b);
			if (!loading && b.gameObject.activeInHierarchy)
			{
				WakeOne(b);
			}
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.destroyed)
				{
					WakeOne(b);
				}
			}
		}

		static void WakeOne(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable");
			}
		}

		internal static void ChangeActive(GameObject go, bool value, bool recursive)
		{
			List<GameObject> tree = Subtree(go);
			bool[] before = tree.ConvertAll(o => o.activeInHierarchy).ToArray();
			if (recursive)
			{
				foreach (GameObject o in tree)
				{
					o.activeSelfFlag = value;
				}
			}
			else
			{
				go.activeSelfFlag = value;
			}
			Refresh(tree, before);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			List<GameObject> tree = Subtree(go);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
			{
				before[i] = wasActive && tree[i].activeInHierarchy;
			}
			if (wasActive && !go.activeInHierarchy)
			{
				for (int i = 0; i < tree.Count; i++)
				{
					before[i] = true;
				}
			}
			Refresh(tree, before);
		}

		/// <summary>
		/// Objects that became active wake; objects that went inactive lose their coroutines.
		/// </summary>
		static void Refresh(List<GameObject> tree, bool[] before)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now && !before[i] && !loading)
				{
					Wake(tree[i]);
				}
				else if (!now && before[i])
				{
					foreach (Component c in tree[i].components)
					{
						if (c is MonoBehaviour)
						{
							StopCoroutines((MonoBehaviour)c);
						}
					}
				}
			}
		}

		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			AddSubtree(go.transform, tree);
			return tree;
		}

		static void AddSubtree(Transform t, List<GameObject> tree)
		{
			tree.Add(t.gameObject);
			foreach (Transform child in t.children)
			{
				AddSubtree(child, tree);
			}
		}

		//-------------------------------------------------------------------------
		// Messages

		/// <summary>
		/// The most derived method of that name, public or not, taking no argument or one.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool Call(Behaviour b, string name)
		{
			return Invoke(b, name, null);
		}

		static bool Invoke(Component target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && target is MonoBehaviour)
				{
					StartCoroutine((MonoBehaviour)target, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException, target);
			}
			return true;
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (go.destroyed || !go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					received |= Invoke(c, name, value);
				}
			}
			return received;
		}

		//-------------------------------------------------------------------------
		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.routine = routine;
			co.owner = owner;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				co.done = true;
				return co;
			}
			Step(co);
			if (!co.done)
			{
				coroutines.Add(co);
			}
			return co;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e, co.owner);
				co.done = true;
				return;
			}
			// Only WaitForSeconds waits in game time here. Any other yielded value resumes on the
			// next frame, a nested Coroutine included, whereas Unity waits for a nested coroutine
			// to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = Time.frameCount + 1;
			co.resumeAt = wait == null ? 0 : Time.now + wait.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == (object)owner)
				{
					co.done = true;
				}
			}
		}

		//-------------------------------------------------------------------------
		// Finding and destroying

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type == typeof(GameObject))
				{
					return go;
				}
				Component c = go.GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
			{
				// This matches the exact name only, whereas Unity's GameObject.Find also takes a
				// path with slashes.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Every component of the type on an active object, in the order the objects were made.
		/// </summary>
		public static List<T> FindAll<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects)
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				// A Transform is silently left alone here, whereas Unity refuses such a destroy
				// with a logged error.
				if (c is Transform)
				{
					return;
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParentRaw(null);
			objects.Remove(go);
		}

		//-------------------------------------------------------------------------
		// Instantiate

		internal static Object Clone(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject clone = CloneTree(root, null, map);
			clone.name = root.name + "(Clone)";
			// The clone is always made active here, even when the original was inactive. Unity's
			// clone keeps the original's active state.
			clone.activeSelfFlag = true;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				}
			}
			loading = wasLoading;
			List<GameObject> tree = Subtree(clone);
			Refresh(tree, new bool[tree.Count]);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				Added(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// What Unity serialises: the scripts' public and [SerializeField] fields, every field of
		/// the engine's own components; references into the cloned hierarchy point at the clone.
		/// </summary>
		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					object value;
					if (CopyValue(f.FieldType, f.GetValue(source), map, out value))
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		static bool CopyValue(Type type, object value, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			if (value == null || type.IsValueType || type == typeof(string))
			{
				return value == null ? IsSerializable(type) : true;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				copy = map.TryGetValue(value, out mapped) ? mapped : value;
				return true;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					if (!CopyValue(type.GetElementType(), source.GetValue(i), map, out element))
					{
						return false;
					}
					array.SetValue(element, i);
				}
				copy = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					if (!CopyValue(elementType, item, map, out element))
					{
						return false;
					}
					list.Add(element);
				}
				copy = list;
				return true;
			}
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
			{
				copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return true;
			}
			return false;
		}

		static bool IsSerializable(Type type)
		{
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray
				|| (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				|| (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false));
		}
	}
}
