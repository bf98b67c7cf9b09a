// Stand-in for the Unity engine's scene: Object, GameObject, Component, MonoBehaviour and
// Transform, and in Host the engine's frame loop. Not Unity: only the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;

        // Finds components on active objects only, as the engine does.
        public static Object FindObjectOfType(Type type) =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj is null) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                GameObject.scene.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        // A destroyed object equals null, as in the engine, so a cached singleton looks the scene up anew.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        private T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Components on active objects only, this one and those below it.
        public T[] GetComponentsInChildren<T>() where T : Component =>
            (activeInHierarchy ? components.OfType<T>() : Enumerable.Empty<T>())
                .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        // Deactivating an object stops the coroutines on it and below it.
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) StopAll();
        }

        private void StopAll()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) b.routines.Clear();
            foreach (Transform t in transform.children) t.gameObject.StopAll();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }
    }

    public sealed class Coroutine { }

    public sealed class WaitForEndOfFrame { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();

        // Runs the routine to its first yield at once; Host resumes it once a frame, or once a WWW
        // that it yields is done.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext() && gameObject.activeInHierarchy) routines.Add(routine);
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => routines.Remove(routine);

        public void StopAllCoroutines() => routines.Clear();

        public static void print(object message) => Debug.Log(message);

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void Resume()
        {
            foreach (IEnumerator r in routines.ToArray())
            {
                if (routines.Contains(r) && r.Current is not WWW { isDone: false } && !r.MoveNext()) routines.Remove(r);
            }
        }
    }

    /// <summary>
    /// Not part of Unity: the engine's loop, with which the host (example/, tests/) runs frames.
    /// Each frame: Start for new components, FixedUpdate in fixedDeltaTime steps, Update, the
    /// coroutines, then OnGUI; on active objects only.
    /// </summary>
    public static class Host
    {
        private static float _fixedTime;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        // Destroys the whole scene, as loading an empty one would.
        public static void Reset()
        {
            foreach (GameObject g in GameObject.scene.ToList()) Object.DestroyImmediate(g);
            _fixedTime = 0;
            GUI.NewFrame();
            GUI.EndFrame();
        }

        private static void Frame()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started && b.gameObject.activeInHierarchy).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            for (_fixedTime += Time.deltaTime; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
            {
                Each(b => b.Call("FixedUpdate"));
            }
            Each(b => b.Call("Update"));
            Each(b => b.Resume());
            GUI.NewFrame();
            Each(b => b.Call("OnGUI"));
            GUI.EndFrame();
        }

        private static List<MonoBehaviour> Behaviours() =>
            GameObject.scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static void Each(Action<MonoBehaviour> step)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) step(b);
            }
        }
    }
}
