// A plain stand-in for the Unity modules that the scripts and the start call: mixer, scenes, text.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> exposed = new();

        /// <summary>
        /// Returns false until SetFloat stores the name, unlike Unity, which also reads exposed
        /// parameters that were never set from script.
        /// </summary>
        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);

        public void SetFloat(string name, float value) => exposed[name] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static System.Action<int> build;
        static int active, pending = -1;

        public static Scene GetActiveScene() => new() { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending < 0) return;
            (active, pending) = (pending, -1);
            GameObject.all.RemoveAll(g => !g.kept);
            Physics2D.touching.Clear();
            build(active);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
