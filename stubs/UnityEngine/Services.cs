// Stands in for Unity: Application, Screen, Input, Time, SystemInfo, Debug, PlayerPrefs, Resources, assets, Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only three of Unity's platforms are listed, with Android as StandIn's default; Unity's enum
	/// has many more members.
	/// </summary>
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public enum DeviceType { Handheld, Desktop }

	public enum ScreenOrientation { Portrait }

	public enum KeyCode { Escape, F1, F3, F4, F5, F6, F7, F9 }

	public enum TouchPhase { Began, Stationary, Ended }

	public static class Application
	{
		/// <summary>StandIn.DataFolder, created when missing (Unity's folder always exists).</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(StandIn.DataFolder);
				return StandIn.DataFolder;
			}
		}

		public static RuntimePlatform platform { get { return StandIn.Platform; } }

		public static bool isEditor { get { return StandIn.IsEditor; } }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Recorded in StandIn.QuitRequested; the host decides to stop.</summary>
		public static void Quit()
		{
			StandIn.QuitRequested = true;
		}

		/// <summary>Recorded in StandIn.OpenedUrls.</summary>
		public static void OpenURL(string url)
		{
			StandIn.OpenedUrls.Add(url);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return SceneManagement.SceneManager.LoadSceneAsync(levelName, SceneManagement.LoadSceneMode.Single);
		}
	}

	public static class Screen
	{
		internal static int widthValue = 1080;
		internal static int heightValue = 1920;

		public static int width { get { return widthValue; } }

		public static int height { get { return heightValue; } }

		public static float dpi { get; internal set; } = 480f;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

		public static bool fullScreen { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			widthValue = width;
			heightValue = height;
			fullScreen = fullscreen;
		}
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }

		public Vector2 position { get; set; }

		public int tapCount { get; set; }
	}

	/// <summary>Keys, mouse buttons and touches the host set (StandIn.PressKey ...) hold for the next frame only.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<int> mouseDown = new HashSet<int>();
		internal static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseDown.Contains(button);
		}

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseDown.Clear();
			touches.Clear();
		}
	}

	public static class Time
	{
		private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		/// <summary>The fixed step of each stand-in frame (StandIn.FrameSeconds).</summary>
		public static float deltaTime { get { return StandIn.FrameSeconds; } }

		/// <summary>Real seconds since the program started.</summary>
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return StandIn.DeviceType; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public class TouchScreenKeyboard
	{
		/// <summary>
		/// This is always false here, whatever StandIn.Platform says; Unity reports true on iOS and
		/// Android.
		/// </summary>
		public static bool isSupported { get { return false; } }
	}

	/// <summary>Log goes to StandIn.Log (standard error by default); errors are also kept in StandIn.Errors.</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return StandIn.IsDebugBuild; } }

		/// <summary>
		/// A null message writes an empty line here, whereas Unity logs the text "Null"; LogError
		/// below does turn null into "Null".
		/// </summary>
		public static void Log(object message)
		{
			StandIn.Log.WriteLine(message);
		}

		internal static void LogWarning(object message)
		{
			StandIn.Log.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			StandIn.Errors.Add(message == null ? "Null" : message.ToString());
			StandIn.Log.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			StandIn.Errors.Add(exception.ToString());
			StandIn.Log.WriteLine("Exception: " + exception);
		}
	}

	/// <summary>Keys kept in StandIn.DataFolder/PlayerPrefs.json; every change is written through to the file.</summary>
	public static class PlayerPrefs
	{
		private class Stored
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Stored stored;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(StandIn.DataFolder, "PlayerPrefs.json"); } }

		private static Stored Data
		{
			get
			{
				if (stored == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					stored = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(loadedFrom)) : new Stored();
				}
				return stored;
			}
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static void SetInt(string key, int value)
		{
			Data.strings.Remove(key);
			Data.ints[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Data.ints.Remove(key);
			Data.strings[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.strings.Clear();
			Save();
		}

		public static void Save()
		{
			Stored data = Data;
			Directory.CreateDirectory(StandIn.DataFolder);
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(data));
		}
	}

	public class TextAsset : Object
	{
		internal string content;

		public string text { get { return content; } }
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The width, height and depth are discarded and no texture is created, whereas Unity's
		/// RenderTexture keeps its size.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
		}
	}

	/// <summary>A blank placeholder image.</summary>
	public class Sprite : Object
	{
	}

	public class Mesh : Object
	{
	}

	/// <summary>
	/// Registered assets (StandIn.RegisterResource) first; else a text file under StandIn.ResourcesRoot
	/// (.csv, .txt, .bytes, .json) as a TextAsset; a Sprite or Texture2D is a blank placeholder.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		private static readonly string[] textExtensions = { ".csv", ".txt", ".bytes", ".json" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		private static Object Load(string path, Type type)
		{
			Object found;
			if (registered.TryGetValue(path, out found) && type.IsInstanceOfType(found))
				return found;
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out found))
				return found;
			string shortName = path.Substring(path.LastIndexOf('/') + 1);
			// The placeholder is made whether or not an image exists at the path, so a Sprite or
			// Texture2D load never gives null here; Unity returns null for a missing asset.
			if (type == typeof(Sprite) || type == typeof(Texture2D))
				found = (Object)Activator.CreateInstance(type);
			else if (type.IsAssignableFrom(typeof(TextAsset)) && StandIn.ResourcesRoot != null)
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(StandIn.ResourcesRoot, path + ext);
					if (File.Exists(file))
					{
						TextAsset asset = new TextAsset();
						asset.content = ReadText(file);
						found = asset;
						break;
					}
				}
			if (found == null)
				return null;
			found.name = shortName;
			loaded[key] = found;
			return found;
		}

		/// <summary>UTF-8 as Unity reads text assets; a file that is not valid UTF-8 is read as ISO-8859-1.</summary>
		private static string ReadText(string file)
		{
			byte[] bytes = File.ReadAllBytes(file);
			try
			{
				return new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
			}
			catch (DecoderFallbackException)
			{
				return Encoding.Latin1.GetString(bytes);
			}
		}

		/// <summary>
		/// This unloads nothing and reports done at once, whereas Unity frees assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		/// <summary>
		/// Only the bare state name matches here; Unity also accepts the full "Layer.State" path.
		/// </summary>
		public bool IsName(string name)
		{
			return state == name;
		}
	}

	/// <summary>
	/// A state machine of names: a trigger moves to the state the host registered for it
	/// (StandIn.AddAnimatorTransition), else to a state named as the trigger.
	/// </summary>
	public class Animator : Behaviour
	{
		internal Dictionary<string, string> transitions = new Dictionary<string, string>();
		internal Dictionary<string, List<KeyValuePair<GameObject, bool>>> stateActives = new Dictionary<string, List<KeyValuePair<GameObject, bool>>>();
		internal string state = "";

		public void SetTrigger(string name)
		{
			string next;
			state = transitions.TryGetValue(name, out next) ? next : name;
			List<KeyValuePair<GameObject, bool>> actives;
			if (stateActives.TryGetValue(state, out actives))
				foreach (var active in actives)
					active.Key.SetActive(active.Value);
		}

		/// <summary>
		/// The layerIndex is ignored because the animator keeps a single state for all layers.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.state = state;
			return info;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
