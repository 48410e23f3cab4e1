// Stands in for Unity: SceneManager over the scenes the host registers (StandIn.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string sceneName;

		public string name { get { return sceneName; } }
	}

	/// <summary>Loads happen at the start of the next frame (StandIn.RunFrames), as in Unity.</summary>
	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			Scene s = new Scene();
			s.sceneName = Engine.activeScene;
			return s;
		}

		public static void LoadScene(string sceneName)
		{
			Engine.QueueLoad(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return Engine.QueueLoad(sceneName, mode);
		}
	}
}
