// Stand-in for Unity's SceneManager: scenes are built from EngineHost registrations, synchronously.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene(EngineHost.CurrentSceneName); }
	}
}
