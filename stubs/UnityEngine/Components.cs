// Stand-in for Unity's built-in components (UnityEngine): data holders that keep what they are told.
// Nothing is drawn and no sound is played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        [System.NonSerialized] Material shared;
        public Material material { get => shared ??= new Material(); set => shared = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public Gradient colorGradient = new Gradient();
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> values = new Dictionary<int, float>();

        /// <summary>A stable hash, so a name and its hash name the same parameter.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>Not Unity's: the name of the last trigger set, for the start's `screen`.</summary>
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) { LastTrigger = name; SetTrigger(StringToHash(name)); }
        /// <summary>
        /// A trigger stays set until something overwrites it, because nothing here consumes it the
        /// way Unity's transitions do.
        /// </summary>
        public void SetTrigger(int id) => values[id] = 1;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => values[id] = value ? 1 : 0;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => values[id] = value;
        /// <summary>For a trigger: whether it has been set.</summary>
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => values.TryGetValue(StringToHash(name), out var v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false in this stub, while Unity clears it when a clip that does
        /// not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float aspect = 16f / 9f;
        /// <summary>
        /// The Camera component's enabled flag is not checked, so a disabled camera can be
        /// returned, while Unity returns only an enabled one.
        /// </summary>
        public static Camera main => Headless.Engine.Live().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
