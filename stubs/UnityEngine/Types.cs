// Plain stand-in for the rest of the Unity engine API that the game's scripts call: maths, time,
// ray casts, the plain components, application, scenes and saved prefs. Sound, animation and
// drawing do nothing; missing art and sound load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, timeSinceLevelLoad;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // Nearest active box (axis aligned, centred on its transform) that the ray meets within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = box.transform.position[axis] - box.size[axis] / 2, high = low + box.size[axis];
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] < low || origin[axis] > high) far = -1;
                        continue;
                    }
                    // Distances here are counted in lengths of direction, which Unity normalizes
                    // first. A ray that starts inside a box hits it at 0, where Unity skips
                    // colliders that contain the origin. Box rotation and the transform's scale
                    // are ignored as well.
                    float t1 = (low - origin[axis]) / direction[axis], t2 = (high - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance)) hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AnimationState
    {
        public float speed = 1, time, length = 1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
        /// <summary>
        /// A clip name that was never added gives a fresh state with speed 1, where Unity returns
        /// null.
        /// </summary>
        public AnimationState this[string name] => clips.TryGetValue(name, out AnimationState state) ? state : clips[name] = new AnimationState();
        public void Play() { }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioRolloffMode rolloffMode;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// The stub always returns a new blank object of the asked type, whatever the path; Unity
        /// returns null when nothing is at the path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => (Object)Activator.CreateInstance(systemTypeInstance);
    }

    public static class Application
    {
        public static int loadedLevel => SceneManagement.SceneManager.buildIndex;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>
    /// Saved values, kept in a file (path) across runs; written only when a value changes.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> saved;

        static Dictionary<string, string> Saved => saved ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Saved.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            if (GetString(key, null) == value) return;
            Saved[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Saved.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, Saved.Select(p => p.Key + "\t" + p.Value));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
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
        internal static int buildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = buildIndex };
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
