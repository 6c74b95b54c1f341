// Stand-in for the game engine's built-in components (UnityEngine): camera, renderers, animation,
// particles, materials and audio. Audio prints what it plays; animations are kept, not played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string playing;
        public AnimationClip GetClip(string name) => clips.Find(c => c.name == name);
        public void Play() => playing = clip?.name;
    }

    public class ParticleSystem : Component
    {
        public bool emitting = true;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Component
    {
        public readonly List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count > count) positions.RemoveAt(positions.Count - 1);
            while (positions.Count < count) positions.Add(new Vector3());
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public void Play() => Engine.Print("music " + clip.name);
        public void PlayOneShot(AudioClip oneShot) => Engine.Print("sound " + oneShot.name);
    }

    public class AudioLowPassFilter : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>Editor drawing only: the engine never calls OnDrawGizmos in a player.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
