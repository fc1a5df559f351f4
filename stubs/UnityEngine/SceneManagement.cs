// Plain stand-in for the Unity engine's scene management: the host gives the build order, each scene a name
// and the code that makes its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static readonly List<(string name, Action make)> buildOrder = new List<(string, Action)>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		internal static List<GameObject> loading;
		static Scene activeScene;

		public static Scene GetActiveScene() => activeScene;

		public static void LoadScene(string sceneName) => LoadScene(buildOrder.FindIndex(scene => scene.name == sceneName));

		// Destroys all that is not kept, makes the scene's objects, wakes them, then raises sceneLoaded.
		public static void LoadScene(int sceneBuildIndex)
		{
			foreach (var gameObject in GameObject.world.Where(g => !g.root.kept).ToArray())
				gameObject.DestroyNow();
			loading = new List<GameObject>();
			buildOrder[sceneBuildIndex].make();
			var made = loading;
			loading = null;
			GameObject.world.AddRange(made);
			activeScene = new Scene { name = buildOrder[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
			foreach (var gameObject in made.Where(g => g.activeInHierarchy))
				gameObject.Wake();
			sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			buildOrder.Clear();
			sceneLoaded = null;
		}
	}
}
