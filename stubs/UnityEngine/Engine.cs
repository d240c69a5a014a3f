// Stand-in for the Unity engine (not Unity): the stand-in's own driver, for the host and the tests.
// It keeps the object world, calls the messages by name, runs coroutines, Invoke, triggers, scripted
// input and scene loads, one fixed time step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        /// <summary>Game time that one frame adds to Time.time.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly List<InvokeState> invokes = new List<InvokeState>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> overlaps = new HashSet<string>();
        static readonly List<KeyValuePair<BoxCollider, BoxCollider>> overlapPairs = new List<KeyValuePair<BoxCollider, BoxCollider>>();
        static readonly List<Action> pendingInput = new List<Action>();
        static readonly List<string> log = new List<string>();
        static readonly List<string> sounds = new List<string>();
        static readonly List<Exception> exceptions = new List<Exception>();
        static object pendingLevel;
        static GameObject hovered;

        internal static int frameCount;
        internal static double time;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly HashSet<string> guiClicks = new HashSet<string>();
        internal static readonly HashSet<string> guiPending = new HashSet<string>();

        /// <summary>Set by Application.Quit: the host stops its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Every Debug line so far, with its level in front ("Log: ", "Warning: ", "Error: ").</summary>
        public static IReadOnlyList<string> Log { get { lock (log) return log.ToArray(); } }

        /// <summary>Names of the clips that AudioSources played, in order.</summary>
        public static IReadOnlyList<string> Sounds { get { return sounds; } }

        /// <summary>Exceptions that game code threw inside a message or coroutine (Unity logs and goes on).</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }

        /// <summary>Whether Debug lines are also written to the console.</summary>
        public static bool EchoLog = true;

        /// <summary>Empties the world, time, input, the log, the screen size and PlayerPrefs, for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in world.ToArray()) MarkDestroyed(go);
            world.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            overlaps.Clear();
            overlapPairs.Clear();
            pendingInput.Clear();
            held.Clear(); down.Clear(); up.Clear();
            guiClicks.Clear(); guiPending.Clear();
            lock (log) log.Clear();
            sounds.Clear();
            exceptions.Clear();
            pendingLevel = null;
            hovered = null;
            frameCount = 0;
            time = 0;
            QuitRequested = false;
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
            Resources.ClearCache();
            PlayerPrefs.DeleteAll();
            Screen.SetResolution(1280, 720, true);
            Random.InitState(0);
        }

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        public static void Frame() { Frame(1); }

        public static void Frame(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Step();
        }

        public static void Seconds(float seconds)
        {
            Frame((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static void Press(KeyCode key) { pendingInput.Add(() => { down.Add(key); held.Add(key); }); }

        public static void Release(KeyCode key) { pendingInput.Add(() => { if (held.Remove(key)) up.Add(key); }); }

        /// <summary>Press, one frame, release, one frame.</summary>
        public static void Tap(KeyCode key)
        {
            Press(key);
            Frame();
            Release(key);
            Frame();
        }

        /// <summary>
        /// A mouse click on the object: in the next frame the button goes down (OnMouseDown, OnPress(true)),
        /// in the frame after it goes up (OnMouseUp, OnPress(false), OnClick, which NGUI's UIButtonMessage answers).
        /// </summary>
        public static void Click(GameObject go)
        {
            // These messages go straight to the object with no collider, camera or hit test;
            // Unity's OnMouseDown and NGUI's UICamera send them only to a collider under the
            // pointer.
            pendingInput.Add(() => { down.Add(KeyCode.Mouse0); held.Add(KeyCode.Mouse0); Send(go, "OnMouseDown"); Send(go, "OnPress", true); });
            pendingInput.Add(null);
            pendingInput.Add(() => { held.Remove(KeyCode.Mouse0); up.Add(KeyCode.Mouse0); Send(go, "OnMouseUp"); Send(go, "OnPress", false); Send(go, "OnClick"); });
        }

        public static void Click(string objectName)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) throw new ArgumentException("No active object named " + objectName);
            Click(go);
        }

        /// <summary>The pointer moves over the object (NGUI's OnHover).</summary>
        public static void Hover(GameObject go)
        {
            pendingInput.Add(() =>
            {
                if (hovered != null && hovered != go) Send(hovered, "OnHover", false);
                hovered = go;
                Send(go, "OnHover", true);
            });
        }

        /// <summary>GUI.Button with this text returns true in the next frame.</summary>
        public static void ClickGui(string text) { guiPending.Add(text); }

        /// <summary>The root objects of the world in creation order; their children follow through Transform.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return world.Where(g => !g.destroyed && g.transform.parentTransform == null).ToArray();
        }

        // ---- the frame ----

        static void Step()
        {
            frameCount++;
            time = frameCount * (double)FrameTime;
            down.Clear(); up.Clear();
            guiClicks.Clear();
            foreach (string s in guiPending) guiClicks.Add(s);
            guiPending.Clear();
            int nextFrame = pendingInput.IndexOf(null);
            List<Action> now = nextFrame < 0 ? pendingInput.ToList() : pendingInput.Take(nextFrame).ToList();
            pendingInput.RemoveRange(0, nextFrame < 0 ? pendingInput.Count : nextFrame + 1);
            // Queued input runs before Start, FixedUpdate and the triggers, so OnMouseDown,
            // OnPress and OnHover come first in the frame; Unity sends its input events after the
            // physics step.
            foreach (Action a in now) a();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    object result = Call(mb, "Start");
                    if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            }
            CallAll("FixedUpdate");
            Triggers();
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");
            // OnGUI is called once a frame here; Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            CallAll("OnGUI");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                LoadNow(level);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in world.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, message);
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return world.Where(g => g.activeInHierarchy).ToArray();
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out found)) return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (argCount < 0 ? n <= 1 : (n == argCount || n == 0))
                    {
                        if (found == null || n == Math.Max(argCount, 0)) found = m;
                    }
                }
            }
            lock (methodCache) methodCache[key] = found;
            return found;
        }

        /// <summary>Calls the named method if the component has it; an exception is logged, as Unity does.</summary>
        internal static object Call(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        /// <summary>Sends a message to every MonoBehaviour on the object, as GameObject.SendMessage does.</summary>
        internal static void Send(GameObject go, string message, params object[] args)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
            {
                // An object with no method of that name is passed over quietly, without the error
                // that SendMessage logs under its default RequireReceiver option.
                if (c is MonoBehaviour && !c.destroyed) Call(c, message, args);
            }
        }

        internal static void Register(GameObject go) { world.Add(go); }

        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.owner.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed && go.activeInHierarchy) Wake(c);
            }
            foreach (Transform child in go.transform.childList.ToArray())
            {
                if (child.owner.activeFlag) Activated(child.owner);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.childList.ToArray())
            {
                if (child.owner.activeFlag) Deactivated(child.owner);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.owner.activeInHierarchy) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && !mb.awoken) return;
            Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- destroying ----

        internal static void DestroyLater(Object obj)
        {
            if (obj == null) return;
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                Teardown(go, wasActive);
                if (go.transform.parentTransform != null) go.transform.parentTransform.childList.Remove(go.transform);
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                // Destroying a Transform does nothing here; Unity refuses too, but logs an error
                // that destroying the transform component is not permitted.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.awoken && mb.enabled && c.owner.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
                return;
            }
            obj.destroyed = true;
        }

        static void Teardown(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (active && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.childList.ToArray())
            {
                Teardown(child.owner, active && child.owner.activeFlag);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.childList.ToArray()) MarkDestroyed(child.owner);
            world.Remove(go);
        }

        // ---- scenes ----

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.owner.keepOnLoad = true;
        }

        internal static void RequestLevel(object level) { pendingLevel = level; }

        internal static bool LevelPending { get { return pendingLevel != null; } }

        static void LoadNow(object level)
        {
            KeyValuePair<int, KeyValuePair<string, Action>> scene = scenes.FirstOrDefault(s => level is int i ? s.Key == i : s.Value.Key == (string)level);
            if (scene.Value.Value == null)
            {
                Debug.LogError("Scene '" + level + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in Roots())
            {
                if (!go.keepOnLoad) DestroyNow(go);
            }
            Application.loadedLevel = scene.Key;
            Application.loadedLevelName = scene.Value.Key;
            scene.Value.Value();
        }

        internal static void Quit() { QuitRequested = true; }

        // ---- instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also instantiate other objects, such as a Material or a ScriptableObject;
            // here anything but a GameObject or a component throws.
            if (source == null) throw new ArgumentException("Only GameObjects and components can be instantiated");
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.isAsset ? source.transform.localPosition : source.transform.position;
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component oldComponent && !(oldComponent is Transform))
                {
                    Serializer.CopyFields(oldComponent, (Component)pair.Value, map);
                }
            }
            Activated(clone);
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.childList.Add(copy.transform);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.childList)
            {
                CloneTree(child.owner, copy.transform, map);
            }
            return copy;
        }

        // ---- coroutines and Invoke ----

        internal sealed class CoroutineState
        {
            public MonoBehaviour owner;
            public string methodName;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle;
            public double waitUntil;
            public int readyFrame;
            public Coroutine waitingOn;
        }

        sealed class InvokeState
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            CoroutineState state = new CoroutineState { owner = owner, methodName = methodName };
            state.handle = new Coroutine();
            state.handle.state = state;
            state.stack.Push(routine);
            coroutines.Add(state);
            Advance(state);
            return state.handle;
        }

        static void Advance(CoroutineState state)
        {
            while (!state.handle.done)
            {
                IEnumerator top = state.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(state);
                    return;
                }
                if (state.handle.done) return;
                if (!more)
                {
                    state.stack.Pop();
                    if (state.stack.Count == 0) { Finish(state); return; }
                    continue;
                }
                object current = top.Current;
                state.readyFrame = frameCount + 1;
                state.waitUntil = 0;
                state.waitingOn = null;
                // Only WaitForSeconds, a Coroutine and a nested IEnumerator are told apart, and
                // any other yielded value waits for the next frame as null does; in Unity,
                // WaitForEndOfFrame resumes in the same frame and WaitForFixedUpdate after the
                // physics step.
                if (current is WaitForSeconds wait)
                {
                    state.waitUntil = time + wait.seconds;
                }
                else if (current is Coroutine other)
                {
                    state.waitingOn = other;
                }
                else if (current is IEnumerator nested)
                {
                    state.stack.Push(nested);
                    continue;
                }
                // Waiting coroutines resume in the order they began to wait, as in Unity's queue.
                coroutines.Remove(state);
                coroutines.Add(state);
                return;
            }
        }

        static void Finish(CoroutineState state)
        {
            state.handle.done = true;
            coroutines.Remove(state);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<CoroutineState, bool> which)
        {
            foreach (CoroutineState state in coroutines.ToArray())
            {
                if (state.owner == (object)owner && which(state)) Finish(state);
            }
        }

        static void RunCoroutines()
        {
            foreach (CoroutineState state in coroutines.ToArray())
            {
                if (state.handle.done) continue;
                if (state.owner.destroyed) { Finish(state); continue; }
                if (state.readyFrame > frameCount) continue;
                if (state.waitUntil > 0 && time + 1e-6 < state.waitUntil) continue;
                if (state.waitingOn != null && !state.waitingOn.done) continue;
                Advance(state);
            }
            foreach (InvokeState inv in invokes.ToArray())
            {
                if (time + 1e-6 < inv.due) continue;
                invokes.Remove(inv);
                // A method name the component lacks is skipped without a word, since Call then
                // returns null; Unity logs an error when an Invoke can't call its method.
                if (!inv.owner.destroyed) Call(inv.owner, inv.methodName);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add(new InvokeState { owner = owner, methodName = methodName, due = time + delay });
        }

        // ---- triggers ----

        static void Triggers()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in world)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider box && box.enabled && !box.destroyed) boxes.Add(box);
                }
            }
            HashSet<string> current = new HashSet<string>();
            List<KeyValuePair<BoxCollider, BoxCollider>> entered = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any two enabled boxes on different objects, one of them a trigger, can meet
                    // here; Unity sends trigger messages only when one of the two also has a
                    // Rigidbody, and it sends OnTriggerStay every step while they overlap, which
                    // this method never sends.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    string key = Key(a, b);
                    current.Add(key);
                    if (!overlaps.Contains(key)) entered.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
                }
            }
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in overlapPairs.ToArray())
            {
                if (current.Contains(Key(pair.Key, pair.Value))) continue;
                overlapPairs.Remove(pair);
                overlaps.Remove(Key(pair.Key, pair.Value));
                if (pair.Key.destroyed || pair.Value.destroyed || !pair.Key.enabled || !pair.Value.enabled) continue;
                if (!pair.Key.gameObject.activeInHierarchy || !pair.Value.gameObject.activeInHierarchy) continue;
                Send(pair.Key.gameObject, "OnTriggerExit", pair.Value);
                Send(pair.Value.gameObject, "OnTriggerExit", pair.Key);
            }
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in entered)
            {
                overlaps.Add(Key(pair.Key, pair.Value));
                overlapPairs.Add(pair);
                // Only the collider's own object gets the message; Unity also sends it to the
                // object of the Rigidbody that the collider belongs to.
                Send(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
                Send(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
            }
        }

        static string Key(BoxCollider a, BoxCollider b)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) + "/" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin, aMax, bMin, bMax;
            Bounds(a, out aMin, out aMax);
            Bounds(b, out bMin, out bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        static void Bounds(BoxCollider box, out Vector3 min, out Vector3 max)
        {
            // The box is axis-aligned, built from position, lossyScale, center and size alone;
            // Unity's box turns with its object.
            Vector3 scale = box.transform.lossyScale;
            Vector3 center = box.transform.position + Vector3.Scale(scale, box.center);
            Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = center - half;
            max = center + half;
        }

        // ---- log and sound ----

        internal static void Write(string level, object message)
        {
            string line = level + message;
            lock (log) log.Add(line);
            if (EchoLog) Console.WriteLine(line);
        }

        internal static void Played(AudioClip clip)
        {
            if (clip != null) sounds.Add(clip.name);
        }
    }
}
