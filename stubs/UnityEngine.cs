// Stand-in for Unity's part of the game, not Unity: only the members that the scripts in src/ call,
// written from those calls, and the Engine that the host (example/) drives in place of Unity's
// player loop, event system and renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object with its components and children, as a new root at position.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly GameObject parent;
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        /// <summary>Adds the object to its parent, or to the loaded scene's roots.</summary>
        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            (parent == null ? Engine.roots : parent.children).Add(this);
            transform = new Transform { gameObject = this };
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>The components on this object and its children, in hierarchy order, skipping hidden objects.</summary>
        public T[] GetComponentsInChildren<T>() => Active().SelectMany(o => o.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Active() =>
            activeSelf ? new[] { this }.Concat(children.ToList().SelectMany(c => c.Active())) : Enumerable.Empty<GameObject>();

        internal GameObject Copy(GameObject parent)
        {
            GameObject copy = new GameObject(name, parent) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components)
                copy.Attach(component.Clone());
            foreach (GameObject child in children)
                child.Copy(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

        internal Component Clone()
        {
            Component copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>What the text screen shows of this component, or null.</summary>
        internal virtual string Shown => null;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;

        Vector3 Origin => gameObject.parent == null ? default : gameObject.parent.transform.position;

        public Vector3 position
        {
            get => Origin + localPosition;
            set => localPosition = value - Origin;
        }

        public void Translate(Vector3 translation) => position = position + translation;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class ScriptableObject : Object { }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(routine);
    }

    /// <summary>A named placeholder: there is no art.</summary>
    public class Sprite : Object { }

    /// <summary>A named placeholder: there is no sound output.</summary>
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        internal override string Shown => $"[{sprite?.name}] {transform.position}";
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Components<Camera>().FirstOrDefault();

        internal override string Shown => transform.position.ToString();
    }

    public class Animator : Component
    {
        public readonly List<string> Played = new List<string>();

        public void Play(string stateName) => Played.Add(stateName);
    }

    public class AudioSource : Component
    {
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => Played.Add(clip);
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Runs at once up to its first yield; null and WaitForEndOfFrame resume it next frame,
    /// WaitForSeconds once that much simulated time has passed, a Coroutine once that one has ended.
    /// </summary>
    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        object wait;
        int since;
        double resumeAt;
        bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
            Engine.routines.Add(this);
            Step();
        }

        internal bool Due => !done && (wait is Coroutine other ? other.done : Engine.frame > since && Engine.Now >= resumeAt);

        internal void Step()
        {
            do
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    Engine.routines.Remove(this);
                    return;
                }
                wait = routine.Current;
            } while (wait is Coroutine other && other.done);
            since = Engine.frame;
            resumeAt = Engine.Now + (wait is WaitForSeconds seconds ? seconds.seconds : 0);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public int order;
    }

    /// <summary>
    /// The host's side of the stand-in: the scenes by build index, the frame loop with simulated
    /// time, clicks as Unity's event system gives them, and a text screen in place of the renderer.
    /// </summary>
    public static class Engine
    {
        public const float Step = 1f / 64;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;
        static int? pending;

        internal static double Now => frame * (double)Step;

        static List<GameObject> Active => roots.ToList().SelectMany(root => root.Active()).ToList();

        internal static IEnumerable<T> Components<T>() => Active.SelectMany(o => o.components.OfType<T>());

        /// <summary>Unloads the scene; the next frame builds the one registered under index.</summary>
        internal static void Load(int index)
        {
            roots.Clear();
            routines.Clear();
            pending = index;
        }

        /// <summary>One frame: Awake, then Start, then Update on active objects, then the due coroutines.</summary>
        static void Frame()
        {
            frame++;
            if (pending != null)
            {
                Scenes[pending.Value]();
                pending = null;
            }
            foreach (Component component in Components<Component>().Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            foreach (Component component in Components<Component>().Where(c => c.awoken && !c.started).ToList())
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in Components<Component>().Where(c => c.started).ToList())
                Call(component, "Update");
            for (bool resumed = true; resumed; )
            {
                resumed = false;
                foreach (Coroutine routine in routines.ToList().Where(r => r.Due))
                {
                    routine.Step();
                    resumed = true;
                }
            }
        }

        static void Call(Component component, string method) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>Runs one frame, then more until every coroutine has ended or the simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int end = frame + (int)(seconds / Step);
            do
                Frame();
            while (routines.Count > 0 && frame < end);
        }

        /// <summary>Clicks the button of that name, only where it is active and interactable.</summary>
        public static string Click(string name)
        {
            UI.Button button = Components<UI.Button>().FirstOrDefault(b => b.gameObject.name == name);
            if (button == null)
                return $"There is no button {name} on the screen.";
            if (!button.interactable)
                return $"{name} is disabled.";
            button.onClick.Invoke();
            return $"Clicked {name}.";
        }

        /// <summary>
        /// A line for each active object that shows something, indented under those above it that do, then the
        /// sounds and animations played since the last screen.
        /// </summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder(FormattableString.Invariant($"--- {Now:0.00} s ---\n"));
            foreach (GameObject o in Active)
            {
                string[] shown = o.components.Select(c => c.Shown).Where(s => s != null).ToArray();
                if (shown.Length > 0)
                    screen.Append(' ', 2 * Depth(o)).Append(o.name).Append(' ').AppendJoin(' ', shown).Append('\n');
            }
            Tally(screen, "Sounds", Components<AudioSource>().SelectMany(s => s.Played).Select(clip => clip.name));
            Tally(screen, "Animations", Components<Animator>().SelectMany(a => a.Played));
            foreach (AudioSource source in Components<AudioSource>())
                source.Played.Clear();
            foreach (Animator animator in Components<Animator>())
                animator.Played.Clear();
            return screen.ToString();
        }

        static int Depth(GameObject o) =>
            o.parent == null ? 0 : Depth(o.parent) + (o.parent.components.Any(c => c.Shown != null) ? 1 : 0);

        static void Tally(StringBuilder screen, string title, IEnumerable<string> played)
        {
            string[] counts = played.GroupBy(n => n).Select(g => $"{g.Key} x{g.Count()}").ToArray();
            if (counts.Length > 0)
                screen.Append(title).Append(": ").AppendJoin(", ", counts).Append('\n');
        }
    }
}
