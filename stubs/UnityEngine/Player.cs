// Stand-in for Unity's player loop: the stand-in's only addition to Unity. It holds the one scene,
// runs frames (input, Start, Update, coroutines, animators, LateUpdate, destroyed objects, the clock)
// and takes typed commands in place of touches: tap NAME, touch, type TEXT, key K, wait S, show, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double clock;
        internal static int frame;

        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        internal static int FrameRate
        {
            get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; }
        }

        /// Plays the scene: one second of frames, then a command a line until quit or the end of the input.
        public static void Play(TextReader input)
        {
            RunSeconds(1f);
            string line;
            while ((line = input.ReadLine()) != null && Command(line))
            {
            }
            Quit();
        }

        /// Runs one typed command; false for quit.
        public static bool Command(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (verb)
            {
            case "":
                return true;
            case "quit":
                return false;
            case "show":
                Console.Write(Show());
                return true;
            case "wait":
                float seconds;
                if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    RunSeconds(seconds);
                }
                else
                {
                    Console.WriteLine("wait needs a number of seconds");
                }
                return true;
            case "touch":
                Input.mouseDown = true;
                RunSeconds(1f);
                return true;
            case "tap":
                Tap(argument);
                return true;
            case "type":
                if (TouchScreenKeyboard.open == null)
                {
                    Console.WriteLine("no keyboard is open");
                    return true;
                }
                TouchScreenKeyboard.open.text = argument;
                TouchScreenKeyboard.open.done = true;
                TouchScreenKeyboard.open = null;
                RunSeconds(1f);
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(argument, true, out key))
                {
                    Console.WriteLine("unknown key: " + argument);
                    return true;
                }
                Input.keys.Add(key);
                RunSeconds(1f);
                return true;
            default:
                Console.WriteLine("unknown command: " + verb + " (tap NAME, touch, type TEXT, key K, wait S, show, quit)");
                return true;
            }
        }

        private static void Tap(string buttonName)
        {
            tk2dButton button = null;
            foreach (var gameObject in objects)
            {
                if (gameObject.name == buttonName && gameObject.activeInHierarchy)
                {
                    button = gameObject.GetComponent<tk2dButton>();
                    if (button != null)
                    {
                        break;
                    }
                }
            }
            if (button == null)
            {
                Console.WriteLine("no button " + buttonName + " on the screen");
                return;
            }
            var collider = button.GetComponent<Collider>();
            bool reached = collider != null && collider.enabled;
            if (reached)
            {
                // Unlike a raycast at the touch point, any other enabled collider on an active
                // GameObject with a smaller summed z blocks the tap, wherever it lies, and
                // rotation and scale play no part.
                float z = button.transform.worldZ;
                foreach (var gameObject in objects)
                {
                    var other = gameObject.GetComponent<Collider>();
                    if (other != null && other != collider && other.enabled && gameObject.activeInHierarchy && gameObject.transform.worldZ < z)
                    {
                        reached = false;
                        break;
                    }
                }
            }
            if (!reached)
            {
                Console.WriteLine(buttonName + " can't be touched now");
            }
            Input.mouseDown = true;
            if (reached)
            {
                Input.pressed = button;
            }
            RunSeconds(1f);
        }

        /// What the screen shows: each active GameObject that shows something, by its path.
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
            {
                foreach (var gameObject in Subtree(root))
                {
                    if (!gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    var parts = gameObject.components.Select(c => c.Shows()).Where(s => s != null).ToList();
                    if (parts.Count > 0)
                    {
                        text.Append(PathOf(gameObject)).Append(": ").Append(string.Join(" ", parts)).Append('\n');
                    }
                }
            }
            return text.ToString();
        }

        private static string PathOf(GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            return parent == null ? gameObject.name : PathOf(parent.gameObject) + "/" + gameObject.name;
        }

        public static void RunSeconds(float seconds)
        {
            // Time passes in whole frames: at 60 frames a second, wait 0.5 runs 30 frames and wait
            // 0.008 runs none.
            int count = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < count; ++i)
            {
                Frame();
            }
        }

        /// One frame: input, Start, Update, coroutines, animators, LateUpdate, destroyed objects, the clock.
        public static void Frame()
        {
            frame++;
            if (Input.pressed != null)
            {
                var pressed = Input.pressed;
                Input.pressed = null;
                Guard(pressed.Press);
            }
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                if (Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                if (Live(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    continue;
                }
                if (coroutine.steppedFrame != frame && Ready(coroutine))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var animator in Behaviours<Animator>())
            {
                if (Live(animator))
                {
                    animator.Tick(Time.deltaTime);
                }
            }
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                if (Live(behaviour))
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            DestroyQueued();
            Input.mouseDown = false;
            Input.keys.Clear();
            clock += 1.0 / FrameRate;
        }

        /// OnApplicationQuit on every behaviour.
        public static void Quit()
        {
            foreach (var behaviour in objects.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                if (behaviour.awoken)
                {
                    Send(behaviour, "OnApplicationQuit");
                }
            }
        }

        /// Destroys the whole scene and starts the clock again: a new world.
        public static void Reset()
        {
            foreach (var gameObject in objects.ToList())
            {
                if (gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }
            DestroyQueued();
            objects.Clear();
            coroutines.Clear();
            clock = 0;
            frame = 0;
            Input.mouseDown = false;
            Input.pressed = null;
            Input.keys.Clear();
            TouchScreenKeyboard.open = null;
            Application.targetFrameRate = -1;
        }

        private static bool Live(Behaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Behaviours<MonoBehaviour>();
        }

        private static List<T> Behaviours<T>() where T : Behaviour
        {
            var list = new List<T>();
            foreach (var gameObject in objects.ToList())
            {
                if (gameObject.activeInHierarchy)
                {
                    list.AddRange(gameObject.GetComponents<T>().Where(b => b.enabled));
                }
            }
            return list;
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            list.Add(root);
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                list.AddRange(Subtree(root.transform.GetChild(i).gameObject));
            }
            return list;
        }

        /// Awake the first time, OnEnable each time the component becomes active.
        internal static void Activate(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.enableSent && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableSent = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject gameObject, bool was)
        {
            bool now = gameObject.activeInHierarchy;
            if (!was && now)
            {
                foreach (var member in Subtree(gameObject))
                {
                    foreach (var component in member.components.ToList())
                    {
                        Activate(component);
                    }
                }
            }
            else if (was && !now)
            {
                // Clearing the flag lets the next activation send OnEnable again, but nothing is
                // sent on the way down, where Unity would send OnDisable.
                foreach (var member in Subtree(gameObject))
                {
                    foreach (var behaviour in member.GetComponents<MonoBehaviour>())
                    {
                        behaviour.enableSent = false;
                    }
                }
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frame;
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            if (wait != null)
            {
                coroutine.resumeAt = clock + wait.seconds;
            }
        }

        private static bool Ready(Coroutine coroutine)
        {
            object current = coroutine.routine.Current;
            if (current is WaitForSeconds)
            {
                return clock >= coroutine.resumeAt - 1e-6;
            }
            if (current is Coroutine)
            {
                return ((Coroutine)current).done;
            }
            if (current is AsyncOperation)
            {
                return ((AsyncOperation)current).isDone;
            }
            return true;
        }

        private static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var queued = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var obj in queued)
                {
                    if (obj.destroyed)
                    {
                        continue;
                    }
                    var gameObject = obj as GameObject;
                    if (gameObject != null)
                    {
                        var parent = gameObject.transform.parent;
                        foreach (var member in Subtree(gameObject))
                        {
                            foreach (var component in member.components.ToList())
                            {
                                DestroyComponent(component);
                            }
                            member.destroyed = true;
                            objects.Remove(member);
                        }
                        if (parent != null && !parent.destroyed)
                        {
                            gameObject.transform.parent = null;
                        }
                    }
                    else
                    {
                        var component = (Component)obj;
                        component.gameObject.components.Remove(component);
                        DestroyComponent(component);
                    }
                }
            }
        }

        private static void DestroyComponent(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.awoken)
            {
                // No OnDisable comes before OnDestroy here, as it would in Unity for an enabled
                // behaviour on an active GameObject.
                Send(behaviour, "OnDestroy");
            }
            component.destroyed = true;
        }

        /// Sends a message found by name, private or not, as Unity does.
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            var method = Find(behaviour.GetType(), message, 0);
            if (method != null)
            {
                Guard(() => method.Invoke(behaviour, null));
            }
        }

        /// Calls a method by name with no argument or one string, as an animation event does.
        internal static void SendEvent(MonoBehaviour behaviour, string message, string argument)
        {
            var method = Find(behaviour.GetType(), message, 1);
            if (method != null)
            {
                // Only a method that takes one string, or none, is found, while Unity's animation
                // events can also pass an int, a float, an object or the AnimationEvent itself.
                Guard(() => method.Invoke(behaviour, new object[] { argument }));
                return;
            }
            Send(behaviour, message);
        }

        private static MethodInfo Find(Type type, string message, int parameters)
        {
            var key = (type, message, parameters);
            MethodInfo found;
            if (messages.TryGetValue(key, out found))
            {
                return found;
            }
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == parameters
                        && (parameters == 0 || m.GetParameters()[0].ParameterType == typeof(string)));
            }
            messages[key] = found;
            return found;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine(inner);
            }
        }

        /// Instantiate: copies the GameObject with its children and components; serialized fields are copied,
        /// references into the copy point to their copies, other references stay.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(original, null, map, pairs);
            foreach (var pair in pairs)
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Unlike Unity's serialization, this also copies readonly fields and
                        // public fields marked NonSerialized.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                            && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            field.SetValue(pair.Value, MapValue(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            root.SetActiveSilently(original.activeSelf);
            ActiveChanged(root, false);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.SetActiveSilently(parent != null && source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var instance = (Component)Activator.CreateInstance(component.GetType(), true);
                instance.gameObject = copy;
                copy.components.Add(instance);
                map[component] = instance;
                pairs.Add(new KeyValuePair<Component, Component>(component, instance));
            }
            for (int i = 0; i < source.transform.childCount; ++i)
            {
                CloneTree(source.transform.GetChild(i).gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        private static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            // Other values are shared: an instance of a plain class, even a serializable one, is
            // the same object in the original and the copy, where Unity gives the copy its own.
            return value;
        }
    }
}
