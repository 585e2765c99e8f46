// Stand-in for the Unity player that hosts the scripts: not part of Unity's API. The example drives it:
// launches, scene loads, frames, key presses and collisions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        const float step = 0.1f;
        public static float time { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        // A new launch: no object outlives it, and time and the display start again.
        public static void Launch()
        {
            objects.ForEach(o => o.persistent = false);
            LoadScene();
            invokes.Clear();
            time = 0;
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(0);
        }
        // Destroys every object that DontDestroyOnLoad does not keep.
        public static void LoadScene()
        {
            objects.Where(o => !o.persistent).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(o => o.destroyed);
        }

        public static void Frame()
        {
            foreach (var b in Behaviours()) if (!b.awoken && IsLive(b)) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in Behaviours()) if (!b.started && IsLive(b)) { b.started = true; b.Send("Start"); }
            foreach (var b in Behaviours()) if (IsLive(b)) b.Send("Update");
            foreach (var b in Behaviours()) if (IsLive(b)) b.StepCoroutines();
            foreach (var due in invokes.Where(i => i.time <= time).ToList())
            {
                invokes.Remove(due);
                if (IsLive(due.behaviour)) due.behaviour.Send(due.method);
            }
            GUI(new Event());
            time += step;
        }
        // As in Unity, the GUI pass that delivers a key event ends with a plain repaint event.
        public static void KeyPress(KeyCode key) { GUI(new Event { isKey = true, keyCode = key }); GUI(new Event()); }
        public static void Collide(GameObject a, GameObject b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.components.OfType<MonoBehaviour>().Where(IsLive).ToList())
                    m.Send("OnCollisionEnter", new Collision { collider = other.GetComponent<Collider>() });
        }

        static void GUI(Event e)
        {
            Event.current = e;
            foreach (var b in Behaviours()) if (IsLive(b)) b.Send("OnGUI");
        }
        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        static bool IsLive(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;
    }
}
