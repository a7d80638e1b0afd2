// Stand-in for the Unity player loop: not Unity API but the host side that the example drives.
// It holds the loaded scene's objects, wakes them, runs frames, invokes, destroys, scene loads,
// contacts and messages, and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public Invocation(MonoBehaviour target, string method, float time) { this.target = target; this.method = method; this.time = time; }
        }

        /// <summary>Unity's built-in layers; the example names its own in the free slots.</summary>
        public static readonly string[] layers = new string[32];
        public static TextWriter output = Console.Out;
        public static bool quit;
        const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string sceneName = "";
        internal static string pendingScene;
        internal static AsyncOperation loading;
        internal static int frame;
        internal static bool inFixedUpdate;
        static int building;
        static float fixedTimeLeft;

        /// <summary>Forgets every object, scene, input and setting: a fresh start of the player.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            Array.Clear(layers);
            layers[0] = "Default";
            layers[1] = "TransparentFX";
            layers[2] = "Ignore Raycast";
            layers[4] = "Water";
            layers[5] = "UI";
            sceneName = "";
            pendingScene = null;
            loading = null;
            frame = 0;
            building = 0;
            fixedTimeLeft = 0;
            quit = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Physics2D.ignored.Clear();
            QualitySettings.antiAliasing = 0;
            AudioListener.volume = 1;
            Social.Active = null;
        }

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>Marks a root object as a prefab: outside the scene, never woken, kept across loads.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.prefab = true;
            return root;
        }

        /// <summary>Destroys the loaded scene's objects, builds the named scene and wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.inScene)
                    Kill(g);
            loading = null;
            sceneName = name;
            building++;
            scenes[name]();
            building--;
            foreach (GameObject g in objects.ToArray())
                if (g.inScene && g.activeInHierarchy)
                    WakeObject(g);
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.ToArray().Where(g => g.inScene && g.activeInHierarchy);

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject g in LiveObjects())
                foreach (Component c in g.components.ToArray())
                    if (c)
                        yield return c;
        }

        /// <summary>Every scene object by creation order, active or not.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.ToArray().Where(g => g.inScene);

        // Lifecycle

        internal static void Wake(Component c)
        {
            if (building > 0 || c.awoken || !c || !c.gameObject.inScene || !c.gameObject.activeInHierarchy)
                return;
            c.awoken = true;
            // This loop invokes only Awake, Start, FixedUpdate, Update and sent messages. Unity
            // also calls OnEnable, LateUpdate, OnDisable and OnDestroy, which this loop does not
            // call.
            Call(c, "Awake");
        }

        static void WakeObject(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                Wake(c);
        }

        internal static void WakeTree(GameObject g)
        {
            WakeObject(g);
            foreach (Transform child in g.transform.children.ToArray())
                WakeTree(child.gameObject);
        }

        static bool Runs(Component c) => c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>One frame of frameTime unscaled seconds.</summary>
        public static void Frame()
        {
            frame++;
            Time.BeginFrame(frameTime);
            foreach (Component c in LiveComponents())
            {
                if (Runs(c) && c.awoken && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            if (Time.timeScale > 0 && Time.fixedDeltaTime > 0)
            {
                fixedTimeLeft += Time.deltaTime;
                // Catch-up is capped at 20 steps, and the leftover time is then clamped to one
                // step. Unity instead limits a frame's fixed time with Time.maximumDeltaTime.
                for (int step = 0; fixedTimeLeft >= Time.fixedDeltaTime * 0.999f && step < 20; step++)
                {
                    fixedTimeLeft -= Time.fixedDeltaTime;
                    inFixedUpdate = true;
                    foreach (Component c in LiveComponents())
                        if (Runs(c) && c.started)
                            Call(c, "FixedUpdate");
                    inFixedUpdate = false;
                }
                fixedTimeLeft = Math.Max(0, Math.Min(fixedTimeLeft, Time.fixedDeltaTime));
            }
            foreach (Component c in LiveComponents())
                if (Runs(c) && c.started)
                    Call(c, "Update");
            loading?.Advance();
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time <= Time.time)
                {
                    invokes.Remove(i);
                    if (i.target)
                        Call(i.target, i.method);
                }
            }
            foreach (var d in destroys.ToArray())
            {
                if (d.time <= Time.time)
                {
                    destroys.Remove(d);
                    Kill(d.obj);
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        /// <summary>The named method of any access, with or without its one parameter.</summary>
        public static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && (parameters < 0 || m.GetParameters().Length == parameters));
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Calls a method by name; an exception is printed and the frame goes on, as in Unity.</summary>
        public static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine("Exception in " + c.GetType().Name + "." + name + " on " + c.name + ": " + e.InnerException);
            }
        }

        /// <summary>Sends a message to every component of an active scene object.</summary>
        static void SendMessage(GameObject g, string name, object arg)
        {
            if (g.inScene && g.activeInHierarchy)
                foreach (Component c in g.components.ToArray())
                    if (c)
                        Call(c, name, arg);
        }

        /// <summary>The app goes to the background: OnApplicationPause(true) to every active object.</summary>
        public static void ApplicationPause()
        {
            foreach (GameObject g in LiveObjects())
                SendMessage(g, "OnApplicationPause", true);
        }

        /// <summary>A contact between two colliders at a relative speed: OnCollisionEnter2D to both
        /// sides, to each collider's object and to the object of its Rigidbody2D, unless ignored.</summary>
        public static void Contact(Collider2D a, Collider2D b, float speed)
        {
            if (Physics2D.ignored.Contains((a, b)))
                return;
            Deliver(a, b, speed);
            Deliver(b, a, speed);
        }

        static void Deliver(Collider2D self, Collider2D other, float speed)
        {
            Rigidbody2D otherBody = other.attachedRigidbody;
            // The relative velocity carries the contact speed on x alone, whereas Unity fills in
            // the real velocity vector of the contact.
            Collision2D collision = new Collision2D
            {
                collider = other,
                transform = otherBody ? otherBody.transform : other.transform,
                relativeVelocity = new Vector2(speed, 0)
            };
            collision.gameObject = collision.transform.gameObject;
            SendMessage(self.gameObject, "OnCollisionEnter2D", collision);
            Rigidbody2D body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject)
                SendMessage(body.gameObject, "OnCollisionEnter2D", collision);
        }

        // Destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (obj)
                destroys.Add((obj, Time.time + delay));
        }

        static void Kill(Object obj)
        {
            if (!obj)
                return;
            if (obj is Transform t)
                obj = t.gameObject;
            // The object goes away without OnDisable or OnDestroy, which Unity calls before
            // removing it.
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                objects.Remove(g);
                foreach (Component c in g.components)
                    c.destroyed = true;
                foreach (Transform child in g.transform.children.ToArray())
                    Kill(child.gameObject);
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // Instantiate

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.parent = parent;
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            building--;
            WakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            if (!source.activeSelf)
                copy.SetActive(false);
            return copy;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Host).Assembly;

        /// <summary>What Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Object references into the copied tree point into the copy; data is copied.</summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Nested objects are copied field by field: every instance field of any class. Unity
            // copies only serializable classes and their serialized fields.
            object result = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(result, CopyValue(f.GetValue(value), map));
            return result;
        }

        /// <summary>Unity's scene loader gives null serialized strings, arrays, lists and
        /// serializable classes a value; references to engine objects stay null.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            if (IsEngineType(target.GetType()))
                return;
            foreach (FieldInfo f in target is Component ? SerializedFields(target.GetType())
                : target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsInterface || t.IsAbstract)
                    continue;
                if (t == typeof(string))
                    f.SetValue(target, "");
                else if (t.IsArray)
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    FillSerializedDefaults(value);
                    f.SetValue(target, value);
                }
            }
        }

        // Scenes

        internal static void RequestLoad(string name)
        {
            // An unregistered name throws here, whereas Unity logs an error and loads nothing.
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        public static Scene ActiveScene => new Scene(sceneName);

        /// <summary>Every PlayerPrefs key and value, sorted by key.</summary>
        public static IEnumerable<string> PrefsLines() => PlayerPrefs.Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + " = " + PlayerPrefs.Format(p.Value));
    }
}
