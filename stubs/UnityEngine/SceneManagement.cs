// Stand-in for UnityEngine.SceneManagement: a scene is built by the builder the host registered under its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active;

		/// <summary>The host's build settings: what makes the scene of that name.</summary>
		public static void Register(string sceneName, Action builder) { builders[sceneName] = builder; }

		public static Scene GetActiveScene() { return active; }

		/// <summary>Builds a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string sceneName)
		{
			if (!builders.TryGetValue(sceneName, out var build))
				throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			Engine.UnloadScene();
			active = new Scene { name = sceneName };
			build();
		}

		/// <summary>Loads on the next frame: the old scene's roots go, except those kept with DontDestroyOnLoad.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Engine.NextFrame(() =>
			{
				LoadScene(sceneName);
				op.Complete();
			});
			return op;
		}
	}
}
