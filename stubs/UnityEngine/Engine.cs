// Stands in for Unity: the engine's inner loop (object registry, messages, cloning, frames, coroutines, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string activeScene = "";
		internal static string buildingScene;
		internal static int deferAwake;
		internal static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		internal static int makingAsset;
		internal static int frameCount;
		internal static float time;

		private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			if (makingAsset > 0)
			{
				go.isAsset = true;
				return;
			}
			go.sceneName = buildingScene ?? activeScene;
			live.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObjectRef = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isAsset)
				behaviours.Add(mb);
		}

		/// <summary>Awake then OnEnable, when the object is active; while a load or clone is under way it waits for its end.</summary>
		internal static void AwakeIfReady(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken || b.destroyed || c.gameObjectRef.isAsset || !c.gameObjectRef.activeInHierarchy)
				return;
			if (deferAwake > 0)
			{
				pendingAwake.Add(b);
				return;
			}
			b.awoken = true;
			SendMessage(b, "Awake");
			if (b.enabledFlag && !b.destroyed && b.gameObjectRef.activeInHierarchy)
				SendMessage(b, "OnEnable");
		}

		internal static void EndDefer()
		{
			deferAwake--;
			if (deferAwake > 0)
				return;
			Behaviour[] waiting = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Behaviour b in waiting)
				AwakeIfReady(b);
		}

		internal static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToArray())
				foreach (GameObject g in Subtree(t.gameObject))
					yield return g;
		}

		/// <summary>Live objects in hierarchy order: roots in creation order, each depth first.</summary>
		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in live.ToArray())
				if (root.transform.parentRef == null && !root.destroyed)
					foreach (GameObject g in Subtree(root))
						yield return g;
		}

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject g in AllObjects())
				if (g.activeInHierarchy)
					yield return g;
		}

		/// <summary>Components (or game objects) of that type on active game objects.</summary>
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in ActiveObjects())
					yield return g;
				yield break;
			}
			foreach (GameObject g in ActiveObjects())
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type)
		{
			foreach (GameObject g in Subtree(go))
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || go.destroyed || wasActive == go.activeInHierarchy)
				return;
			bool nowActive = !wasActive;
			foreach (GameObject g in Subtree(go))
			{
				if (nowActive != g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed)
						continue;
					if (nowActive)
					{
						if (!b.awoken)
							AwakeIfReady(b);
						else if (b.enabledFlag)
							SendMessage(b, "OnEnable");
					}
					else if (b.awoken)
					{
						if (b.enabledFlag)
							SendMessage(b, "OnDisable");
						StopCoroutines(b);
					}
				}
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + parameterCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls the parameterless method of that name if the behaviour has one; exceptions are logged.</summary>
		internal static void SendMessage(Behaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m == null)
				return;
			try
			{
				// Any message that returns an IEnumerator, Awake and Update included, runs as a
				// coroutine here; Unity allows this for Start but not for Awake or Update.
				IEnumerator routine = m.Invoke(b, null) as IEnumerator;
				if (routine != null && b is MonoBehaviour)
					StartCoroutine((MonoBehaviour)b, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		// ---- destroy ----

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.isAsset)
				{
					Debug.LogError("Destroying assets is not permitted: " + go.name);
					return;
				}
				if (go.activeInHierarchy)
					go.SetActive(false);
				List<GameObject> all = new List<GameObject>(Subtree(go));
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						RemoveComponent(c);
				if (go.transform.parentRef != null)
					go.transform.parentRef.children.Remove(go.transform);
				go.transform.parentRef = null;
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					live.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			// A Transform is only flagged destroyed here and stays on its object; Unity refuses to
			// destroy a Transform component and logs an error instead.
			if (comp == null || comp is Transform)
			{
				obj.destroyed = true;
				return;
			}
			Behaviour b = comp as Behaviour;
			if (b != null && b.awoken && b.enabledFlag && comp.gameObjectRef.activeInHierarchy)
				SendMessage(b, "OnDisable");
			RemoveComponent(comp);
			comp.gameObjectRef.components.Remove(comp);
		}

		private static void RemoveComponent(Component c)
		{
			if (c.destroyed)
				return;
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
				SendMessage(b, "OnDestroy");
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb);
			}
		}

		internal static void FlushDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		// ---- coroutines ----

		private static void StopCoroutines(Behaviour b)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, b))
					c.finished = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.methodName = methodName;
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine up to its next wait (nested enumerators run inside it) or its end.</summary>
		private static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				if (c.stack.Count == 0)
				{
					c.finished = true;
					break;
				}
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.finished = true;
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = y;
				c.waitFrame = frameCount;
				c.waitStart = time;
				return;
			}
			coroutines.Remove(c);
		}

		private static bool Ready(Coroutine c)
		{
			if (frameCount <= c.waitFrame)
				return false;
			WaitForSeconds w = c.waitFor as WaitForSeconds;
			if (w != null)
				return time - c.waitStart >= w.seconds;
			AsyncOperation op = c.waitFor as AsyncOperation;
			if (op != null)
				return op.isDone;
			Coroutine child = c.waitFor as Coroutine;
			if (child != null)
				return child.finished;
			// Any other yielded value resumes on the next frame here; in Unity a yielded
			// WaitForEndOfFrame resumes later in the same frame, and WaitForFixedUpdate resumes
			// after the next physics step.
			return true;
		}

		private static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || Object.IsNull(c.owner))
				{
					c.finished = true;
					coroutines.Remove(c);
					continue;
				}
				if (Ready(c))
					Advance(c);
			}
		}

		// ---- frames ----

		internal static void Frame()
		{
			frameCount++;
			// Game time advances by a fixed step each frame here, whereas Unity's Time.time
			// advances by the measured length of the last frame.
			time += StandIn.FrameSeconds;
			RunPendingLoads();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					SendMessage(b, "Start");
				}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled)
					SendMessage(b, "Update");
			StepCoroutines();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled)
					SendMessage(b, "LateUpdate");
			FlushDestroyQueue();
			Input.EndFrame();
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad(string sceneName, LoadSceneMode mode)
		{
			if (!scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			SceneLoad op = new SceneLoad();
			op.sceneName = sceneName;
			op.mode = mode;
			pendingLoads.Add(op);
			return op;
		}

		private static void RunPendingLoads()
		{
			while (pendingLoads.Count > 0)
			{
				SceneLoad op = (SceneLoad)pendingLoads[0];
				if (!op.allowSceneActivation)
					return;
				pendingLoads.RemoveAt(0);
				LoadNow(op.sceneName, op.mode);
				op.done = true;
			}
		}

		/// <summary>Single: destroys the objects not kept by DontDestroyOnLoad first. Then builds, then Awake/OnEnable.</summary>
		internal static void LoadNow(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in live.ToArray())
					if (!root.destroyed && root.transform.parentRef == null && !root.dontDestroyOnLoad)
						DestroyNow(root);
				activeScene = sceneName;
			}
			string outer = buildingScene;
			buildingScene = sceneName;
			deferAwake++;
			try
			{
				scenes[sceneName]();
			}
			finally
			{
				buildingScene = outer;
				EndDefer();
			}
		}

		// ---- instantiate ----

		internal static Object Instantiate(Object original, Vector3? position)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObjectRef;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Dictionary<object, object> none = new Dictionary<object, object>();
				CopyFields(original, copy, none);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			deferAwake++;
			try
			{
				GameObject clone = CloneTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue)
					clone.transform.position = position.Value;
			}
			finally
			{
				EndDefer();
			}
			object result;
			map.TryGetValue(original, out result);
			return (Object)result;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			RectTransform st = (RectTransform)source.transform, gt = (RectTransform)go.transform;
			map[st] = gt;
			gt.anchorMinValue = st.anchorMinValue;
			gt.anchorMaxValue = st.anchorMaxValue;
			gt.pivotValue = st.pivotValue;
			gt.sizeDeltaValue = st.sizeDeltaValue;
			gt.anchoredPositionValue = st.anchoredPositionValue;
			gt.localZ = st.localZ;
			gt.localScaleValue = st.localScaleValue;
			if (parent != null)
			{
				gt.parentRef = parent;
				parent.children.Add(gt);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				Behaviour b = copy as Behaviour;
				if (b != null)
				{
					b.enabledFlag = ((Behaviour)c).enabledFlag;
					AwakeIfReady(b);
				}
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, gt, map);
			return go;
		}

		/// <summary>
		/// Copies what Unity would serialize: in scripts the public and [SerializeField] fields, in the
		/// stand-in's own components every field. References into the cloned tree point to the clone.
		/// </summary>
		private static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType)))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), f.GetValue(to), map, 0));
				}
			}
		}

		private static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				return true;
			// Nested arrays and lists count as serializable here and are copied, while Unity's
			// serializer skips fields whose elements are themselves arrays or lists.
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			return t.Assembly == typeof(Engine).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object CopyValue(object value, object existing, Dictionary<object, object> map, int depth)
		{
			// A null reference to a serializable class stays null in the clone here; Unity's
			// serializer has no null for such fields and gives the clone a new default instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			UnityEventBase ev = value as UnityEventBase;
			if (ev != null)
			{
				UnityEventBase copy = (existing as UnityEventBase) ?? (UnityEventBase)Activator.CreateInstance(value.GetType(), true);
				copy.persistent.Clear();
				foreach (UnityEventBase.PersistentCall call in ev.persistent)
					copy.persistent.Add(new UnityEventBase.PersistentCall(
						(Object)CopyValue(call.target, null, map, depth + 1), call.method, CopyValue(call.argument, null, map, depth + 1)));
				return copy;
			}
			if (depth > 7)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), null, map, depth + 1), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, null, map, depth + 1));
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsValueType || !Serializable(vt) || vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return value;
			object obj = Activator.CreateInstance(vt, true);
			CopyFields(value, obj, map);
			return obj;
		}
	}

	internal sealed class SceneLoad : AsyncOperation
	{
		internal string sceneName;
		internal LoadSceneMode mode;
	}
}
