// Stand-in for the Unity engine's player loop. Not Unity API: the host side that the example and
// the tests drive. It registers the levels, loads them, runs frames of a fixed time step with
// Unity's message order, copies and destroys objects, runs coroutines, finds box-trigger overlaps
// and feeds the pointer, keys and GUI clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Length of one frame in seconds; a host may shorten it to run at a higher frame rate.
        /// </summary>
        public static float FrameTime = 0.02f;

        /// <summary>
        /// The fixed time step, as Unity's default.
        /// </summary>
        const float FixedStep = 0.02f;

        /// <summary>
        /// Frames that an asynchronous level load takes.
        /// </summary>
        const int AsyncLoadFrames = 25;

        public static readonly List<string> log = new List<string>();
        public static readonly List<string> errors = new List<string>();
        public static bool echo = true;
        public static bool quitRequested;
        public static int frameCount;

        /// <summary>
        /// Called after every frame, for a host that watches the screen.
        /// </summary>
        public static Action frameDone;

        static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>> touching = new HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
        static List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static int batchDepth;
        static double fixedTime;
        static int loadRequest = -1;
        static AsyncOperation loadOperation;
        static int loadFramesLeft;
        static GameObject pressed;
        static GameObject pressRequest;
        static bool releaseRequest;

        // ---------------------------------------------------------------- host calls

        /// <summary>
        /// Adds a level in build order; build makes its objects as a scene file would.
        /// </summary>
        public static void RegisterLevel(string name, Action build)
        {
            levels.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Loads the first level at once, as the player does at launch.
        /// </summary>
        public static void Start()
        {
            LoadNow(0);
        }

        public static void Frame()
        {
            frameCount++;
            Time.frameUnscaledDelta = FrameTime;
            // Each frame lasts exactly FrameTime, scaled by timeScale; Unity measures the real
            // time between frames, so timing here is the same on every run.
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.realTime += FrameTime;
            Time.scaledTime += Time.frameDelta;

            RunStarts();
            fixedTime += Time.frameDelta;
            // There is no cap such as Unity's maximum delta time, so a long frame runs every fixed
            // step it owes.
            while (fixedTime >= FixedStep - 1e-6)
            {
                fixedTime -= FixedStep;
                Broadcast("FixedUpdate");
                FindTriggers();
            }

            // The press goes straight to the given object, with no raycast and no collider needed,
            // where Unity only sends OnMouseDown to a collider under the pointer; OnMouseEnter,
            // OnMouseDrag and OnMouseUpAsButton are never sent.
            if (!ReferenceEquals(pressRequest, null))
            {
                pressed = pressRequest;
                pressRequest = null;
                if (pressed)
                {
                    SendMessage(pressed, "OnMouseDown", null);
                }
            }
            if (releaseRequest)
            {
                releaseRequest = false;
                if (pressed)
                {
                    SendMessage(pressed, "OnMouseUp", null);
                }
                pressed = null;
            }

            RunStarts();
            // No LateUpdate is broadcast, and OnGUI runs once per frame, where Unity calls it once
            // for each GUI event, at least for layout and repaint.
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("OnGUI");
            ResumeCoroutines(true);

            Input.keysDown.Clear();
            GUI.clickedLabel = null;
            DestroyMarked();
            FinishLoads();
            if (frameDone != null)
            {
                frameDone();
            }
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Puts the pointer on a world point.
        /// </summary>
        public static void MovePointer(float x, float y)
        {
            Input.pointer = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        }

        /// <summary>
        /// Puts the pointer on the object and presses it during the next frame.
        /// </summary>
        public static void Press(GameObject target)
        {
            Vector3 at = target.transform.position;
            MovePointer(at.x, at.y);
            pressRequest = target;
            Frame();
        }

        /// <summary>
        /// Lifts the pointer during the next frame; the pressed object gets OnMouseUp.
        /// </summary>
        public static void Release()
        {
            releaseRequest = true;
            Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
        }

        /// <summary>
        /// Clicks the OnGUI control with this label during the next frame.
        /// </summary>
        public static void ClickGui(string label)
        {
            GUI.clickedLabel = label;
            Frame();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.screenWidth = width;
            Screen.screenHeight = height;
        }

        /// <summary>
        /// Keeps the object out of every scene, as a prefab asset: it gets no messages and is only
        /// copied.
        /// </summary>
        public static void KeepAsPrefab(GameObject go)
        {
            go.prefab = true;
        }

        public static void Write(string line)
        {
            log.Add(line);
            if (echo)
            {
                Console.WriteLine(line);
            }
        }

        /// <summary>
        /// Every active object in the scenes, in the order they were made.
        /// </summary>
        public static List<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (InScene(go) && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found;
        }

        // ---------------------------------------------------------------- engine side

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        static bool InScene(GameObject go)
        {
            return !go.destroyed && !go.transform.root.gameObject.prefab;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy && InScene(mb.gameObject);
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject go in objects)
            {
                if (go.name == name && InScene(go) && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static int LevelIndex(string name)
        {
            return levels.FindIndex(level => level.Key == name);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
                BeginBatch();
                pendingWake.Add(mb);
                EndBatch();
            }
            return c;
        }

        static void BeginBatch()
        {
            batchDepth++;
        }

        /// <summary>
        /// Parts made inside a batch (a level build, a copy) wake once it ends, in the order they
        /// were made: Awake, then OnEnable when enabled.
        /// </summary>
        static void EndBatch()
        {
            batchDepth--;
            if (batchDepth > 0)
            {
                return;
            }
            List<MonoBehaviour> waking = pendingWake;
            pendingWake = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in waking)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy && InScene(mb.gameObject))
                {
                    Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable", null, false);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable", null, false);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (go.active == value)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            if (!InScene(go) || batchDepth > 0 || wasActive == go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in BehavioursUnder(go))
            {
                if (value && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
                else if (!value)
                {
                    Sleep(mb);
                    StopCoroutines(mb, null);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour mb = behaviour as MonoBehaviour;
            if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy || !InScene(mb.gameObject))
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        static List<MonoBehaviour> BehavioursUnder(GameObject go)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    found.Add((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                found.AddRange(BehavioursUnder(child.gameObject));
            }
            return found;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    // An IEnumerator Start only has its iterator made here and never stepped,
                    // whereas Unity runs such a Start as a coroutine.
                    Call(mb, "Start", null, false);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb))
                {
                    Call(mb, message, null, false);
                }
            }
        }

        internal static void SendMessage(GameObject go, string methodName, object[] args)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && Method(mb.GetType(), methodName, args == null ? 0 : args.Length) != null)
                {
                    received = true;
                    Call(mb, methodName, args, false);
                }
            }
            if (!received && methodName != "OnMouseDown" && methodName != "OnMouseUp")
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + go.name);
            }
        }

        static MethodInfo Method(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argCount)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message by name, as Unity does, if the behaviour has it. An exception is
        /// logged and the frame goes on.
        /// </summary>
        internal static object Call(MonoBehaviour mb, string name, object[] args, bool required)
        {
            MethodInfo method = Method(mb.GetType(), name, args == null ? 0 : args.Length);
            if (method == null)
            {
                if (required)
                {
                    Debug.LogError(mb.GetType().Name + " has no method " + name);
                }
                return null;
            }
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = methodName;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (methodName == null || co.methodName == methodName))
                {
                    co.done = true;
                }
            }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            co.waitFor = co.routine.Current;
            co.yieldFrame = frameCount;
            WaitForSeconds wait = co.waitFor as WaitForSeconds;
            if (wait != null)
            {
                co.resumeAt = Time.scaledTime + wait.seconds;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                if ((co.waitFor is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool ready;
                if (co.waitFor is WaitForSeconds)
                {
                    ready = co.yieldFrame < frameCount && Time.scaledTime + 1e-6 >= co.resumeAt;
                }
                else if (co.waitFor is Coroutine)
                {
                    ready = ((Coroutine)co.waitFor).done;
                }
                else if (co.waitFor is AsyncOperation)
                {
                    ready = ((AsyncOperation)co.waitFor).isDone;
                }
                else
                {
                    // Any other yielded value, such as WaitForFixedUpdate, resumes like null on
                    // the next frame rather than when Unity would resume it.
                    ready = endOfFrame || co.yieldFrame < frameCount;
                }
                if (ready)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---------------------------------------------------------------- triggers

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 sa = a.transform.lossyScale;
            Vector3 sb = b.transform.lossyScale;
            Vector3 ca = a.transform.position + new Vector3(a.center.x * Math.Abs(sa.x), a.center.y * Math.Abs(sa.y), 0);
            Vector3 cb = b.transform.position + new Vector3(b.center.x * Math.Abs(sb.x), b.center.y * Math.Abs(sb.y), 0);
            // The boxes are always axis-aligned, so an object's rotation is ignored, unlike Unity;
            // boxes that only share an edge do not overlap.
            return Math.Abs(ca.x - cb.x) * 2 < a.size.x * Math.Abs(sa.x) + b.size.x * Math.Abs(sb.x)
                && Math.Abs(ca.y - cb.y) * 2 < a.size.y * Math.Abs(sa.y) + b.size.y * Math.Abs(sb.y);
        }

        static bool Live(BoxCollider2D c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && InScene(c.gameObject);
        }

        /// <summary>
        /// A collider whose object has a trigger message gets OnTriggerEnter2D when another box
        /// begins to overlap it and OnTriggerExit2D when the overlap ends.
        /// </summary>
        static void FindTriggers()
        {
            // Unlike Unity, no Rigidbody2D and no isTrigger flag are needed and no collision is
            // resolved: any two live boxes on different objects that overlap are reported, one box
            // per object, the one GetComponent returns.
            List<BoxCollider2D> all = new List<BoxCollider2D>();
            foreach (GameObject go in objects)
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && Live(box))
                {
                    all.Add(box);
                }
            }
            foreach (BoxCollider2D listener in all)
            {
                bool listens = false;
                foreach (Component c in listener.gameObject.components)
                {
                    listens |= c is MonoBehaviour && (Method(c.GetType(), "OnTriggerEnter2D", 1) != null || Method(c.GetType(), "OnTriggerExit2D", 1) != null);
                }
                if (!listens)
                {
                    continue;
                }
                foreach (BoxCollider2D other in all)
                {
                    if (other.gameObject == listener.gameObject)
                    {
                        continue;
                    }
                    KeyValuePair<BoxCollider2D, BoxCollider2D> pair = new KeyValuePair<BoxCollider2D, BoxCollider2D>(listener, other);
                    bool now = Overlap(listener, other);
                    if (now && touching.Add(pair))
                    {
                        SendMessage(listener.gameObject, "OnTriggerEnter2D", new object[] { other });
                    }
                    else if (!now && touching.Remove(pair))
                    {
                        SendMessage(listener.gameObject, "OnTriggerExit2D", new object[] { other });
                    }
                }
            }
            touching.RemoveWhere(pair => !Live(pair.Key) || !Live(pair.Value));
        }

        // ---------------------------------------------------------------- copies and destruction

        internal static Object Clone(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginBatch();
            GameObject copy = CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            EndBatch();
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = AddComponent(copy, c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, map).transform.SetParentKeepLocal(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// A script copies its public fields; an engine part copies all its state. References to
        /// objects inside the copied hierarchy point at their copies.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (to is Behaviour)
            {
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            }
            // Only public fields of a script are copied: a private field marked SerializeField
            // keeps its default here, where Unity's Instantiate copies it, and public fields Unity
            // would not serialize are copied too.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.Public;
                if (!(from is MonoBehaviour))
                {
                    flags |= BindingFlags.NonPublic;
                }
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// A class instance held in a field, other than an array or generic list, is shared between
        /// original and copy and its object references are not remapped, where Unity copies
        /// serializable classes.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static void MarkDestroyed(Object obj)
        {
            if (obj)
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyMarked()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject)
                {
                    DestroyNow((GameObject)obj);
                }
                else if (obj is Component && obj)
                {
                    Component c = (Component)obj;
                    DestroyPart(c);
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void DestroyPart(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                Sleep(mb);
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy", null, false);
                }
                StopCoroutines(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyPart(c);
            }
            go.destroyed = true;
            go.transform.SetParentKeepLocal(null);
            objects.Remove(go);
        }

        // ---------------------------------------------------------------- levels

        internal static void RequestLoad(int index, AsyncOperation operation)
        {
            loadRequest = index;
            loadOperation = operation;
            // An asynchronous load always takes about AsyncLoadFrames frames however large the
            // level, unlike Unity; a plain load (no operation) finishes at the end of the frame
            // that asked for it.
            loadFramesLeft = operation == null ? 0 : AsyncLoadFrames;
        }

        static void FinishLoads()
        {
            if (loadRequest < 0 || loadFramesLeft-- > 0)
            {
                return;
            }
            int index = loadRequest;
            AsyncOperation operation = loadOperation;
            loadRequest = -1;
            loadOperation = null;
            LoadNow(index);
            if (operation != null)
            {
                operation.done = true;
            }
        }

        /// <summary>
        /// Destroys every scene object that is not kept by DontDestroyOnLoad, then builds the
        /// level and wakes what it made.
        /// </summary>
        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (InScene(go) && ReferenceEquals(go.transform.parent, null) && !go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            Application.currentLevel = index;
            BeginBatch();
            levels[index].Value();
            EndBatch();
            objects.RemoveAll(go => !InScene(go));
            behaviours.RemoveAll(mb => !InScene(mb.gameObject));
        }
    }
}
