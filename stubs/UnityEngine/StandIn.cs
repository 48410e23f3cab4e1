// Stands in for Unity: the host's side of the stand-in (what the Unity editor and player would otherwise provide).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>What a host program sets up and drives: scenes, assets, frames, stored data, input and screen.</summary>
	public static class StandIn
	{
		/// <summary>Registers a scene by name: the builder creates its objects (Awake/OnEnable run after it returns).</summary>
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		/// <summary>Registers an asset (a prefab, sprite, text) that Resources.Load returns for that path.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			Resources.registered[path] = asset;
		}

		/// <summary>Builds a prefab: a game object outside every scene; what build creates meanwhile is part of it, and no message runs.</summary>
		public static GameObject MakePrefab(string name, Action<GameObject> build)
		{
			Engine.makingAsset++;
			try
			{
				GameObject root = new GameObject(name);
				build(root);
				return root;
			}
			finally
			{
				Engine.makingAsset--;
			}
		}

		/// <summary>Binds an event to target's method by name as a scene file does (follows Instantiate); argument is the fixed argument, if any.</summary>
		public static void Bind(UnityEventBase unityEvent, Object target, string method, object argument = null)
		{
			unityEvent.persistent.Add(new UnityEventBase.PersistentCall(target, method, argument));
		}

		/// <summary>Runs frames: pending scene loads, Start, Update, coroutines, LateUpdate, then the frame's destroys.</summary>
		public static void RunFrames(int count = 1)
		{
			for (int i = 0; i < count; i++)
				Engine.Frame();
		}

		/// <summary>Seconds that each frame adds to the clock behind Time.deltaTime and WaitForSeconds.</summary>
		public static float FrameSeconds = 1f / 30f;

		/// <summary>Calls a parameterless message (e.g. OnMouseDown) on the object's behaviours.</summary>
		public static void Send(GameObject target, string message)
		{
			foreach (Component c in target.components.ToArray())
				if (c is Behaviour && !c.destroyed)
					Engine.SendMessage((Behaviour)c, message);
		}

		/// <summary>Destroys every object and drops pending loads, destroys, coroutines and input; registrations stay.</summary>
		public static void Reset()
		{
			Engine.pendingLoads.Clear();
			Engine.destroyQueue.Clear();
			Engine.pendingAwake.Clear();
			foreach (GameObject root in Engine.live.ToArray())
				if (!root.destroyed && root.transform.parent == null)
					Engine.DestroyNow(root);
			Engine.coroutines.Clear();
			Engine.activeScene = "";
			Input.EndFrame();
			QuitRequested = false;
		}

		/// <summary>Folder of Application.persistentDataPath and of PlayerPrefs.json (default: PersistentData beside the program).</summary>
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		/// <summary>Folder that Resources.Load reads (default: the nearest 001_mtg3/Resources above the program).</summary>
		public static string ResourcesRoot = FindResources();

		private static string FindResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "001_mtg3", "Resources");
				if (Directory.Exists(candidate))
					return candidate;
			}
			return null;
		}

		/// <summary>Application.platform.</summary>
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		/// <summary>SystemInfo.deviceType.</summary>
		public static DeviceType DeviceType = DeviceType.Handheld;

		/// <summary>Application.isEditor.</summary>
		public static bool IsEditor;

		/// <summary>Debug.isDebugBuild.</summary>
		public static bool IsDebugBuild;

		/// <summary>Where Debug.Log and print write (default: standard error).</summary>
		public static TextWriter Log = Console.Error;

		/// <summary>Messages of Debug.LogError and Debug.LogException (also exceptions thrown by messages and coroutines).</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Addresses given to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>Sets Screen.width, height and dpi.</summary>
		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.widthValue = width;
			Screen.heightValue = height;
			Screen.dpi = dpi;
		}

		/// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		/// <summary>Input.GetTouch(0) is this touch during the next frame (one finger, held frame by frame).</summary>
		public static void PressTouch(Touch touch)
		{
			Input.touches.Add(touch);
		}

		/// <summary>Input.GetMouseButtonDown(button) is true during the next frame, with the mouse at position.</summary>
		public static void PressMouseButton(int button, Vector3 position)
		{
			Input.mouseDown.Add(button);
			Input.mousePosition = position;
		}

		/// <summary>Animator.SetTrigger(trigger) moves this animator to state.</summary>
		public static void AddAnimatorTransition(Animator animator, string trigger, string state)
		{
			animator.transitions[trigger] = state;
		}

		/// <summary>Entering state sets target active or not, as the state's animation would.</summary>
		public static void AddAnimatorActive(Animator animator, string state, GameObject target, bool active)
		{
			if (!animator.stateActives.ContainsKey(state))
				animator.stateActives[state] = new List<KeyValuePair<GameObject, bool>>();
			animator.stateActives[state].Add(new KeyValuePair<GameObject, bool>(target, active));
		}

		/// <summary>The animator's current state.</summary>
		public static string AnimatorState(Animator animator)
		{
			return animator.state;
		}

		/// <summary>Sets the animator's current state (e.g. its controller's default state).</summary>
		public static void SetAnimatorState(Animator animator, string state)
		{
			animator.state = state;
		}
	}
}
