// Stand-in for Unity's objects and components (UnityEngine): not the real engine, only what src/
// and the example call, behaving as Unity does where the scripts rely on it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, persistent;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here and reaches only the object's own components. Unity
            // destroys at the end of the frame and destroys child objects too.
            obj.destroyed = true;
            if (obj is GameObject gameObject) gameObject.components.ForEach(c => c.destroyed = true);
        }
        public static void DontDestroyOnLoad(Object target) => target.persistent = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // Stands in for transform.parent.
        public readonly GameObject parent;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.objects.Add(this);
        }
        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the components.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent when the object is active; here Awake waits for
            // the next Engine.Frame.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? Engine.objects.Where(o => o.parent == this).Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Engine ignores this flag, so a disabled behaviour still gets Update; Unity skips Update
        /// for it.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<Stack<IEnumerator>> routines = new List<Stack<IEnumerator>>();

        // Runs the routine at once up to its first yield; a yielded IEnumerator runs nested.
        public void StartCoroutine(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            routines.Add(stack);
            Step(stack);
        }
        public void StopAllCoroutines() => routines.Clear();
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        internal void StepCoroutines()
        {
            foreach (var stack in routines.ToList())
                if (routines.Contains(stack)) Step(stack);
        }
        void Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext()) stack.Pop();
                else if (stack.Peek().Current is IEnumerator nested) stack.Push(nested);
                else return;
            }
            routines.Remove(stack);
        }
        // Messages are found by name, private ones included.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
