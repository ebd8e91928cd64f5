// Stand-in for Unity's assets and UnityEngine.Resources: Sprite, Material, AudioClip, RuntimeAnimatorController and
// AnimatorOverrideController are blank. Resources.Load<GameObject> answers a placeholder prefab (StandIn/Placeholders.cs).
using StandIn;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Rect _rect = new Rect(0f, 0f, 100f, 100f);

        public Rect rect { get { return _rect; } }
    }

    public class Material : Object
    {
        internal Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // A missing path still gives a GameObject here, where Unity gives null.
            if (typeof(T) == typeof(GameObject)) return (T)(Object)Placeholders.LoadPrefab(path);
            return (T)Placeholders.LoadAsset(path, typeof(T));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op._isDone = true;
            return op;
        }
    }
}
