// Stand-in for the Unity engine, not a rebuild of it: the objects, components and frame loop that
// the game's scripts call, with the level's objects held in one list and the loop run by the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static Object Instantiate(Object original)
        {
            Transform source = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        /// <summary>
        /// The copy gets its own copies of the components with their field values, joins the level
        /// and is Awake'd.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                // MemberwiseClone copies fields shallowly, so a field in the copy that pointed at
                // the original's object or components still points at them. Unity's Instantiate
                // points such references at the copy instead.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in copy.components)
            {
                if (component is MonoBehaviour)
                {
                    Application.send((MonoBehaviour)component, "Awake");
                }
            }
            if (original is GameObject)
            {
                return copy;
            }
            return copy.components[source.components.IndexOf((Component)original)];
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject o in Application.objects.ToArray())
            {
                if (o.activeInHierarchy)
                {
                    found.AddRange(o.components.FindAll(c => type.IsInstanceOfType(c)));
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeInHierarchy = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the current level; the host takes a prefab out of Application.objects.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Application.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        // Objects have no children here, so this is the object's own component.
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>();
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
            // behaviours.
            activeInHierarchy = value;
        }

        public static GameObject Find(string name)
        {
            return Application.objects.Find(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Application.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return gameObject.GetComponent<Rigidbody>(); }
        }

        public Collider collider
        {
            get { return gameObject.GetComponent<Collider>(); }
        }

        public AudioSource audio
        {
            get { return gameObject.GetComponent<AudioSource>(); }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // Objects have no parents here, so local and world values are the same.
        public Vector3 localPosition
        {
            get { return position; }
            set { position = value; }
        }

        public Quaternion localRotation
        {
            get { return rotation; }
        }

        /// <summary>
        /// Degrees about the local axes, z first, then x, then y.
        /// </summary>
        public void Rotate(Vector3 eulerAngles)
        {
            rotation.value *= System.Numerics.Quaternion.CreateFromYawPitchRoll(eulerAngles.y * Mathf.Deg2Rad, eulerAngles.x * Mathf.Deg2Rad, eulerAngles.z * Mathf.Deg2Rad);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Translate(float x, float y, float z)
        {
            position += TransformDirection(new Vector3(x, y, z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(direction.x, direction.y, direction.z), rotation.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Application.invokes.Add(Tuple.Create(this, methodName, Application.clock + time));
        }
    }

    /// <summary>
    /// The level and the frame loop. The host registers each level's builder by name, loads the first
    /// with LoadLevel and runs frames of 1/60 s.
    /// </summary>
    public static class Application
    {
        public static string loadedLevelName = "";
        /// <summary>
        /// Stored only. Each frame here advances game time by 1/60 s times timeScale, whatever this
        /// is set to.
        /// </summary>
        public static int targetFrameRate;
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        internal static double clock;
        private static double fixedClock;
        private static string nextLevel;

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            nextLevel = name;
        }

        public static void frame()
        {
            sendAll("Start");
            clock += Time.timeScale / 60.0;
            Time.time = (float)clock;
            while (fixedClock + Time.fixedDeltaTime <= clock + 1e-6)
            {
                fixedClock += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                sendAll("FixedUpdate");
                Physics.step();
            }
            Time.deltaTime = Time.timeScale / 60f;
            sendAll("Update");
            foreach (Tuple<MonoBehaviour, string, double> call in invokes.ToArray())
            {
                if (call.Item3 <= clock + 1e-6)
                {
                    invokes.Remove(call);
                    send(call.Item1, call.Item2);
                }
            }
            Input.keysDown.Clear();
            if (nextLevel != null)
            {
                // Objects are dropped without OnDisable or OnDestroy, which Unity sends when it
                // unloads a scene.
                objects.Clear();
                invokes.Clear();
                UIElement.all.Clear();
                loadedLevelName = nextLevel;
                nextLevel = null;
                levels[loadedLevelName]();
                sendAll("Awake");
                sendAll("Start");
            }
        }

        // Start goes once to each behaviour; the other messages go to each behaviour still active.
        private static void sendAll(string message)
        {
            foreach (MonoBehaviour behaviour in (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (behaviour.gameObject.activeInHierarchy && !(message == "Start" && behaviour.started))
                {
                    behaviour.started |= message == "Start";
                    send(behaviour, message);
                }
            }
        }

        internal static void send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                // An exception from a script escapes to the host here and ends the frame; Unity
                // logs it and goes on with the other scripts.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
