// A plain stand-in for the Unity engine's other namespaces, not Unity.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        /// <summary>
        /// Loads on the next frame as LoadScene does and returns nothing, unlike Unity's, which
        /// returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> values = new();

        public void SetFloat(string name, float value) => values[name] = value;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string sourceText) => text = sourceText;
    }
}
