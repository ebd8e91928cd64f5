// Stand-in for Unity's rendering components: UnityEngine.Renderer, SpriteRenderer, Camera, Canvas, CanvasGroup and
// ParticleSystem. Nothing is drawn; they keep what the scripts set. The camera maps screen and world points with
// a plain orthographic mapping; Camera.main is the active camera tagged MainCamera.
using System;
using StandIn;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [NonSerialized] internal Material _material;
        internal string _sortingLayerName = "Default";
        internal int _sortingOrder;

        // Each renderer gets its own material the first time it is read.
        public Material material
        {
            get
            {
                if (Object.IsNull(_material)) _material = new Material();
                return _material;
            }
            set { _material = value; }
        }

        public string sortingLayerName { get { return _sortingLayerName; } set { _sortingLayerName = value; } }
        public int sortingOrder { get { return _sortingOrder; } set { _sortingOrder = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        internal Sprite _sprite;

        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
    }

    public class Camera : Behaviour
    {
        internal float _orthographicSize = 5f;

        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (Camera c in go.GetComponentsOnSelf<Camera>())
                    {
                        if (c.enabled) return c;
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel { get { return 2f * _orthographicSize / Screen.height; } }

        /// <summary>
        /// Ignores the camera's rotation and projection and adds p.z straight to the camera's z,
        /// unlike Unity, which maps through the camera's rotation and honours a perspective
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (p.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (p.y - Screen.height / 2f) * UnitsPerPixel, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3((p.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (p.y - cam.y) / UnitsPerPixel + Screen.height / 2f, p.z - cam.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        internal float _alpha = 1f;
        internal bool _interactable = true;
        internal bool _blocksRaycasts = true;

        public float alpha { get { return _alpha; } set { _alpha = value; } }
        public bool interactable { get { return _interactable; } set { _interactable = value; } }
        public bool blocksRaycasts { get { return _blocksRaycasts; } set { _blocksRaycasts = value; } }
    }

    public class ParticleSystem : Component
    {
        // How long a played system stays alive (there are no particles to outlive it).
        private const float Lifetime = 1f;

        internal float _startSize = 1f;
        internal float _startSpeed = 5f;
        internal bool _playing;
        internal float _playedAt;

        public float startSize { get { return _startSize; } set { _startSize = value; } }
        public float startSpeed { get { return _startSpeed; } set { _startSpeed = value; } }

        public void Play(bool withChildren)
        {
            _playing = true;
            _playedAt = Time.time;
        }

        /// <summary>
        /// Unlike Unity, whose default Stop only halts emission and lets live particles run out,
        /// this makes IsAlive false at once.
        /// </summary>
        public void Stop()
        {
            _playing = false;
        }

        public bool IsAlive()
        {
            return _playing && Time.time - _playedAt < Lifetime;
        }
    }
}
