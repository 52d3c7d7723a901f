// Stand-in for the Unity engine API that the scripts in src/ call: the scene's objects, their
// components and scripts, and the frame loop that the start in example/ drives in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        /// <summary>Takes effect at the end of the frame, with the object's children.</summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject gameObject) Engine.doomed.Add(gameObject);
        }

        /// <summary>
        /// Copies the whole hierarchy with its components; references that point inside the copy
        /// point to the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Engine.Clone(root, copies);
            copy.name = root.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.All().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform = new();
        readonly List<Component> components = new();

        public GameObject(string name) {
            this.name = name;
            Add(transform);
            Engine.roots.Add(this);
        }

        public static GameObject Find(string name) {
            return Engine.All().Find(g => g.name == name);
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T)Add(new T());
        }

        internal Component Add(Component component) {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Calls the method on each of the object's scripts that has it.</summary>
        public void SendMessage(string methodName, object value) {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) {
                Engine.Call(script, methodName, value);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    /// <summary>
    /// Positions only: world position is the parent's position plus localPosition, and rotation
    /// holds Euler angles.
    /// </summary>
    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 world = position;
                Detach();
                parentTransform = value;
                if (value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = world;
            }
        }

        /// <summary>Takes the object out of its parent's children, or out of the scene's roots.</summary>
        internal void Detach() {
            if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) {
            return children[index];
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            Vector3 euler = rotation.eulerAngles;
            rotation = Quaternion.Euler(euler.x + xAngle, euler.y + yAngle, euler.z + zAngle);
        }
    }

    public class MonoBehaviour : Behaviour {
        class Routine {
            public IEnumerator body;
            public string name;
            public bool stopped;
            public int frame;
            public double time;
        }

        class Invocation {
            public string name;
            public double time;
            public float repeatRate;
        }

        internal bool started;
        readonly List<Routine> routines = new();
        readonly List<Invocation> calls = new();

        /// <summary>
        /// Calls the named method, private too, and runs it as a coroutine when it returns an
        /// IEnumerator.
        /// </summary>
        public void StartCoroutine(string methodName) {
            if (Engine.Call(this, methodName) is IEnumerator body) Run(new Routine { body = body, name = methodName });
        }

        public void StartCoroutine(IEnumerator routine) {
            Run(new Routine { body = routine });
        }

        /// <summary>Those started under the name end at their next yield.</summary>
        public void StopCoroutine(string methodName) {
            foreach (Routine routine in routines) {
                if (routine.name == methodName) routine.stopped = true;
            }
        }

        public void StopAllCoroutines() {
            foreach (Routine routine in routines) routine.stopped = true;
        }

        public void Invoke(string methodName, float time) {
            calls.Add(new Invocation { name = methodName, time = Engine.time + time, repeatRate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            calls.Add(new Invocation { name = methodName, time = Engine.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName) {
            calls.RemoveAll(call => call.name == methodName);
        }

        void Run(Routine routine) {
            routines.Add(routine);
            Resume(routine);
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds that much clock time.</summary>
        void Resume(Routine routine) {
            bool running;
            try {
                running = routine.body.MoveNext();
            } catch (Exception e) {
                Console.WriteLine(e);
                running = false;
            }
            if (!running || routine.stopped) {
                routines.Remove(routine);
                return;
            }
            routine.frame = Engine.frame + 1;
            routine.time = Engine.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Each due call runs once a frame at most, so a repeat rate below a frame fires every frame.</summary>
        internal void RunInvokes() {
            foreach (Invocation call in calls.ToList()) {
                if (!calls.Contains(call) || Engine.time < call.time - Engine.Margin) continue;
                if (call.repeatRate < 0) calls.Remove(call); else call.time += call.repeatRate;
                Engine.Call(this, call.name);
            }
        }

        internal void RunCoroutines() {
            foreach (Routine routine in routines.ToList()) {
                if (routine.stopped) {
                    routines.Remove(routine);
                } else if (Engine.frame >= routine.frame && Engine.time >= routine.time - Engine.Margin) {
                    Resume(routine);
                }
            }
        }
    }

    /// <summary>
    /// The engine's part that the start drives: the scene's root objects, a clock of fixed 1/60 s
    /// frames, and the messages sent to scripts by reflection.
    /// </summary>
    public static class Engine {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal const double Margin = 1e-6;
        public static readonly List<GameObject> roots = new();
        internal static readonly HashSet<GameObject> doomed = new();
        internal static int frame;
        internal static double time => frame / 60.0;

        /// <summary>Every object of the scene, parents before their children.</summary>
        internal static List<GameObject> All() {
            var all = new List<GameObject>();
            foreach (GameObject root in roots) Collect(root, all);
            return all;
        }

        static void Collect(GameObject gameObject, List<GameObject> into) {
            into.Add(gameObject);
            foreach (Transform child in gameObject.transform.children) Collect(child.gameObject, into);
        }

        /// <summary>
        /// One frame: Start for new scripts, physics and then the contacts that the start reports,
        /// Update, due invokes, coroutines, and at the end destroys and scene loads.
        /// </summary>
        public static void Frame(Action contacts = null) {
            frame++;
            List<GameObject> all = All();
            List<MonoBehaviour> scripts = all.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.enabled)) {
                script.started = true;
                Call(script, "Start");
            }
            foreach (Rigidbody2D body in all.SelectMany(g => g.GetComponents<Rigidbody2D>())) body.Step();
            contacts?.Invoke();
            foreach (MonoBehaviour script in scripts.Where(s => s.started && s.enabled)) Call(script, "Update");
            foreach (MonoBehaviour script in scripts) script.RunInvokes();
            foreach (MonoBehaviour script in scripts) script.RunCoroutines();
            foreach (GameObject gameObject in doomed.ToList()) Remove(gameObject);
            doomed.Clear();
            Input.up.Clear();
            SceneManagement.SceneManager.Load();
        }

        /// <summary>Takes the object and its children out of the scene and calls OnDestroy.</summary>
        internal static void Remove(GameObject gameObject) {
            gameObject.transform.Detach();
            var tree = new List<GameObject>();
            Collect(gameObject, tree);
            foreach (MonoBehaviour script in tree.SelectMany(g => g.GetComponents<MonoBehaviour>())) Call(script, "OnDestroy");
        }

        /// <summary>An exception is printed and ends only this call, as in Unity.</summary>
        internal static object Call(object target, string methodName, params object[] args) {
            MethodInfo method = target.GetType().GetMethod(methodName, Members);
            if (method == null) return null;
            try {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                Console.WriteLine(e.InnerException);
                return null;
            }
        }

        /// <summary>Copies the hierarchy, then the public and [SerializeField] fields of its components.</summary>
        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> copies) {
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = Copy(original, null, copies, pairs);
            foreach (var (from, to) in pairs) {
                for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType) {
                    foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly)) {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))) {
                            field.SetValue(to, CopyOf(field.GetValue(from), copies));
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies,
                               List<(Component, Component)> pairs) {
            var copy = new GameObject(original.name) { tag = original.tag };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.GetComponents<Component>().Skip(1)) {
                Component twin = copy.Add((Component)Activator.CreateInstance(component.GetType(), true));
                copies[component] = twin;
                pairs.Add((component, twin));
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies, pairs);
            return copy;
        }

        /// <summary>A reference inside the copy goes to its copy; a list is copied item by item.</summary>
        static object CopyOf(object value, Dictionary<Object, Object> copies) {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy)) return copy;
            if (value is IList list && value.GetType().IsGenericType) {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) listCopy.Add(CopyOf(item, copies));
                return listCopy;
            }
            return value;
        }
    }
}
