// Stand-in for the rest of the Unity engine that the game calls: time, logging, input, rendering,
// audio, resources, scenes and attributes. Rendering and sound only keep their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow
    }

    /// <summary>
    /// The device as the host sets it (Engine.SetPointer, Engine.SetKey).
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool pointerDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        /// <summary>
        /// Only button 0 can report pressed in this stub, from the single pointer flag, while Unity
        /// reports each mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pointerDown;
    }

    public class Material : Object
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public int renderQueue = 2000;

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        /// <summary>
        /// This stub returns the first material itself, while Unity's Renderer.material gives the
        /// renderer its own copy on first read, so a change made through it here also shows
        /// wherever that same Material is used.
        /// </summary>
        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX;
        public string sortingLayerName = "Default";
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Logs each sound it starts and keeps them in played.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => Start(clip);

        public void PlayOneShot(AudioClip oneShot) => Start(oneShot);

        public void Stop() => isPlaying = false;

        void Start(AudioClip sound)
        {
            Debug.Log(name + " plays " + sound?.name);
            played.Add(sound);
            isPlaying = true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.LoadResource(path) as T;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

// Imported by the game's scripts and used for nothing; an empty namespace is not written to the
// assembly, so one internal type keeps each there.
namespace UnityEngine.UI
{
    internal static class NamespaceAnchor
    {
    }
}

namespace UnityEngine.Events
{
    internal static class NamespaceAnchor
    {
    }
}
