// Plain stand-in for the Unity engine (not on these machines): objects, components and the life
// cycle the game's scripts rely on, with only the members they call, plus Engine, the host's hooks
// to build a scene and run a frame. Written from the scripts' calls; no code of the engine's maker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed && !(o is Component c && !c.gameObject);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// The stub destroys at once: the object leaves the scene list and tests false straight
        /// away, and a destroyed component stays in its object's component list. Unity waits until
        /// the end of the frame and then removes the object or component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.transform.parent = null;
                GameObject.all.Remove(g);
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && !Engine.loading) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.WakeTree(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Whatever a coroutine yields, the stub resumes it on the next frame, while Unity honours
        /// waits such as WaitForSeconds. The stub also returns nothing, where Unity returns a
        /// Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.timeSinceLevelLoad + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        internal void Send(string message)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, ignoring the parent's
            // rotation and scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Like the engine's, keeps the world position when the parent changes.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// The stub builds forward from the local yaw alone; Unity's forward also follows pitch and
        /// the rotation of every parent.
        /// </summary>
        public Vector3 forward => new Vector3((float)Math.Sin(localEulerAngles.y * Math.PI / 180), 0, (float)Math.Cos(localEulerAngles.y * Math.PI / 180));

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// The host's hooks: BuildScene makes a scene's objects, Frame runs one frame and, at its end,
    /// the scene load that a script asked for; quit is set by Application.Quit.
    /// </summary>
    public static class Engine
    {
        public static Action<int> BuildScene;
        public static bool quit;
        internal static bool loading;
        internal static int? sceneToLoad;
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour script)) return;
            if (!script.awoken)
            {
                script.awoken = true;
                script.Send("Awake");
            }
            if (script.enabled) script.Send("OnEnable");
        }

        internal static void WakeTree(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToList()) Wake(component);
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
            }
        }

        // Runs a coroutine up to its next yield, then lets it wait for the next frame.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            routines.Add((owner, routine));
        }

        // input is the player's part of the frame: it comes after Start and before Update, as the
        // engine's event system does.
        public static void Frame(float seconds, Action input = null)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> live = Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled).ToList();
            foreach (MonoBehaviour script in live.Where(m => !m.started))
            {
                script.started = true;
                script.Send("Start");
            }
            input?.Invoke();
            foreach (MonoBehaviour script in live.Where(m => m.enabled && m.gameObject.activeInHierarchy)) script.Send("Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.timeSinceLevelLoad).ToList())
            {
                invokes.Remove(invoke);
                invoke.owner.Send(invoke.method);
            }
            foreach (var routine in routines.ToList())
            {
                routines.Remove(routine);
                if (routine.owner.gameObject.activeInHierarchy) Step(routine.owner, routine.routine);
            }
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        static void Load(int index)
        {
            GameObject.all.ForEach(g => g.destroyed = true);
            GameObject.all.Clear();
            invokes.Clear();
            routines.Clear();
            Time.timeSinceLevelLoad = 0;
            SceneManagement.SceneManager.buildIndex = index;
            loading = true;
            BuildScene(index);
            loading = false;
            foreach (GameObject gameObject in GameObject.all.Where(g => g.activeInHierarchy).ToList())
            {
                gameObject.components.ToList().ForEach(Wake);
            }
        }
    }
}
