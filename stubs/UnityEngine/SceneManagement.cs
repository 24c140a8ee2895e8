// Stand-in for the Unity engine, not the engine: scenes and their loading. The build's scene list
// is read from SceneList.txt beside the program. Scene files are not written: loading a scene
// destroys every object outside DontDestroyOnLoad, makes the new scene active and raises
// sceneLoaded; the host's part then creates what the scene holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal static readonly SceneData DontDestroyOnLoad = new SceneData("DontDestroyOnLoad", -1);

        internal readonly string name;
        internal readonly int buildIndex;

        internal SceneData(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public struct Scene
    {
        private readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name => data?.name;

        public int buildIndex => data?.buildIndex ?? -1;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly List<(int index, AsyncOperation operation)> loads = new List<(int, AsyncOperation)>();
        private static string[] buildPaths;
        internal static SceneData activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings => BuildPaths.Length;

        internal static string[] BuildPaths => buildPaths ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "SceneList.txt"))
            .Where(line => line.Trim().Length > 0).ToArray();

        public static Scene GetActiveScene() => new Scene(activeScene);

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= BuildPaths.Length)
            {
                Debug.LogError($"Scene with build index: {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var operation = new AsyncOperation();
            loads.Add((sceneBuildIndex, operation));
            return operation;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            return LoadSceneAsync(index);
        }

        internal static int IndexOf(string sceneName) =>
            Array.FindIndex(BuildPaths, path => Path.GetFileNameWithoutExtension(path) == sceneName || path == sceneName);

        internal static void Reset()
        {
            loads.Clear();
            sceneLoaded = null;
            activeScene = new SceneData(Path.GetFileNameWithoutExtension(BuildPaths[0]), 0);
        }

        internal static void Open(int buildIndex)
        {
            activeScene = new SceneData(Path.GetFileNameWithoutExtension(BuildPaths[buildIndex]), buildIndex);
        }

        // Loads requested in an earlier frame finish at the start of this one.
        internal static void ProcessLoads()
        {
            foreach ((int index, AsyncOperation operation) load in loads.ToArray())
            {
                if (!load.operation.allowSceneActivation) continue;
                loads.Remove(load);
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (!go.destroyed && go.transform.parent == null && go.sceneData != SceneData.DontDestroyOnLoad)
                    {
                        Engine.DestroyNow(go);
                    }
                }
                Open(load.index);
                load.operation.isDone = true;
                Engine.Run(() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single));
            }
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < SceneManager.BuildPaths.Length ? SceneManager.BuildPaths[buildIndex] : "";
    }
}
