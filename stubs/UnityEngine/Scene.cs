// Stand-in for Unity's SceneManager, written for running SuperGrav outside Unity; not Unity's code.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// At the end of the frame, everything not kept by DontDestroyOnLoad goes and the host's builder for the scene runs.
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
	}
}
