// Stands in for the Unity engine: the player loop, and the few members only the host (example, tests) uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static SystemLanguage Language = DeviceLanguage();
        public static string DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "WordPuzzleGame");
        public static int ScreenWidth = 720, ScreenHeight = 1280;
        public static Vector2 MousePosition;
        public static bool ShowLog;
        public static List<Exception> Errors = new List<Exception>();
        public static bool HasQuit { get; internal set; }
        public static string SceneName { get; private set; }

        internal class Call { internal MonoBehaviour who; internal string method; internal float at; }

        internal static List<GameObject> objects = new List<GameObject>(), roots = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Dictionary<string, List<Call>> clipEvents = new Dictionary<string, List<Call>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;
        internal static int frame, prefabMode;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        private static int holding;
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static List<Action> queue = new List<Action>();
        private static GameObject pressed, hovered;

        private static SystemLanguage DeviceLanguage()
        {
            string lang = new[] { Environment.GetEnvironmentVariable("LC_ALL"), Environment.GetEnvironmentVariable("LANG"), CultureInfo.CurrentCulture.Name, "en" }.First(s => !string.IsNullOrEmpty(s));
            if (lang.StartsWith("zh")) return lang.Contains("TW") || lang.Contains("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            string[] map = "ar Arabic de German es Spanish fr French id Indonesian ja Japanese ko Korean pt Portuguese ru Russian th Thai tr Turkish vi Vietnamese".Split(' ');
            int i = Array.IndexOf(map, lang.Length < 2 ? lang : lang.Substring(0, 2));
            return i >= 0 && i % 2 == 0 ? Enum.Parse<SystemLanguage>(map[i + 1]) : SystemLanguage.English;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object prefab) { resources[path] = prefab; }

        public static void ClipEvent(string clip, float time, string method)
        {
            if (!clipEvents.TryGetValue(clip, out List<Call> list)) clipEvents[clip] = list = new List<Call>();
            list.Insert(list.FindLastIndex(c => c.at <= time) + 1, new Call { at = time, method = method });
        }

        public static T MakePrefab<T>(Func<T> build)
        {
            prefabMode++;
            try { return build(); }
            finally { prefabMode--; }
        }

        public static void OnPointer(GameObject go, EventTriggerType type, Action<BaseEventData> handler)
        {
            EventTrigger t = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
            t.ids.Add(type);
            t.calls.Add(handler);
        }

        public static IEnumerable<GameObject> Roots()
        {
            return roots.Where(g => !g.prefab && !g.ddol).Concat(roots.Where(g => !g.prefab && g.ddol));
        }

        public static void Start(string scene) { LoadNow(scene); }

        public static void PointerDown(GameObject go)
        {
            mouseDown = true;
            queue.Add(() => { Hover(go); pressed = go; Fire<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e)); });
        }

        public static void PointerEnter(GameObject go) { queue.Add(() => Hover(go)); }

        public static void PointerUp()
        {
            mouseUp = true;
            queue.Add(() =>
            {
                GameObject p = pressed;
                pressed = null;
                Fire<IPointerUpHandler>(p, (h, e) => h.OnPointerUp(e));
                if (p == hovered) Fire<IPointerClickHandler>(p, (h, e) => h.OnPointerClick(e));
                Hover(null);
            });
        }

        public static void Tap(GameObject go) { PointerDown(go); PointerUp(); }
        public static void KeyDown(KeyCode key) { keys.Add(key); }

        public static void Focus(bool focus)
        {
            SendAll("OnApplicationFocus", focus);
            SendAll("OnApplicationPause", !focus);
        }

        public static void Frames(int count, float dt = 1f / 60) { for (int i = 0; i < count && !HasQuit; i++) Step(dt); }
        public static void Run(float seconds, float dt = 1f / 60) { Frames((int)Math.Ceiling(seconds / dt - 0.001f), dt); }

        public static void Step(float dt)
        {
            if (HasQuit) return;
            Time.deltaTime = dt;
            Time.time += dt;
            frame++;
            Action[] input = queue.ToArray();
            queue.Clear();
            foreach (Action a in input) Try(a);
            Component[] list = components.ToArray();
            foreach (Component c in list) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
            // Only Start, Update and LateUpdate are sent each frame. Unity also sends FixedUpdate,
            // which this loop never calls.
            foreach (Component c in list) if (c.on && c.started) Send(c, "Update");
            RunRoutines(false);
            Try(() => DG.Tweening.DOTween.Step(dt));
            foreach (Call c in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(c);
                if (c.who) Send(c.who, c.method);
            }
            foreach (Component c in components.ToArray()) if (c is Animator a) a.Tick(dt);
            foreach (Component c in components.ToArray()) if (c.on && c.started) Send(c, "LateUpdate");
            RunRoutines(true);
            FlushDestroys();
            if (pendingScene != null && (pendingOp == null || pendingOp.allowSceneActivation)) LoadNow(pendingScene);
            mouseDown = mouseUp = false;
            keys.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.comps.ForEach(c => c.destroyed = true);
            }
            foreach (Type t in typeof(Host).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                if (t.TypeInitializer == null) continue;
                DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = init.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                init.Invoke(null, null);
            }
        }

        private static void LoadNow(string name)
        {
            Action build = scenes[name];
            if (pendingOp != null) pendingOp.isDone = true;
            pendingScene = null;
            pendingOp = null;
            foreach (GameObject g in roots.ToArray()) if (!g.ddol && !g.prefab) DestroyNow(g);
            Clean();
            SceneName = name;
            holding++;
            try { build(); }
            finally { holding--; }
            Component[] list = components.ToArray();
            foreach (Component c in list) Wake(c);
            foreach (Component c in list) Enable(c);
            FlushDestroys();
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Clean();
        }

        private static void Clean()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray()) if (!r.done && r.Ready(endOfFrame)) r.Run();
            routines.RemoveAll(r => r.done);
        }

        private static void Hover(GameObject go)
        {
            if (hovered == go) return;
            Fire<IPointerExitHandler>(hovered, (h, e) => h.OnPointerExit(e));
            hovered = go;
            Fire<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        }

        private static void Fire<T>(GameObject go, Action<T, PointerEventData> call)
        {
            PointerEventData e = new PointerEventData();
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.comps.Where(c => c is T && c is Behaviour b && b.isActiveAndEnabled).Cast<T>().ToArray();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers) Try(() => call(h, e));
                return;
            }
        }

        internal static void Wake(Component c)
        {
            if (holding > 0 || c.awoken || c.destroyed || !c.go.activeInHierarchy || c.go.isPrefab) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void Enable(Component c)
        {
            if (holding > 0 || !c.awoken || c.on || c.destroyed || !(c is Behaviour b) || !b.isActiveAndEnabled) return;
            c.on = true;
            Send(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.on) return;
            c.on = false;
            Send(c, "OnDisable");
        }

        internal static void StopRoutines(Component c) { routines.ForEach(r => { if (r.owner == c) r.done = true; }); }

        private static List<Component> Tree(GameObject g, bool all, List<Component> list)
        {
            list.AddRange(g.comps);
            foreach (Transform k in g.transform.kids) if (all || k.gameObject.self) Tree(k.gameObject, all, list);
            return list;
        }

        internal static void Activated(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in Tree(g, false, new List<Component>())) { Wake(c); Enable(c); }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy == was) return;
            if (!was) Activated(g);
            else foreach (Component c in Tree(g, false, new List<Component>())) { Disable(c); StopRoutines(c); }
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            List<Component> list = g is null ? new List<Component> { (Component)o } : Tree(g, true, new List<Component>());
            list.ForEach(Disable);
            foreach (Component c in list) if (c.awoken) Send(c, "OnDestroy");
            foreach (Component c in list)
            {
                c.destroyed = true;
                if (g is not null) c.go.destroyed = true;
                StopRoutines(c);
            }
            if (g is null) ((Component)o).go.comps.Remove((Component)o);
            else if (g.transform.parent is not null) g.transform.parent.kids.Remove(g.transform);
            else roots.Remove(g);
        }

        internal static void SendAll(string name, object arg)
        {
            foreach (Component c in components.ToArray()) if (c.on) Send(c, name, arg);
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            Type at = arg?.GetType();
            (Type, string, Type) key = (c.GetType(), name, at);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, at == null ? Type.EmptyTypes : new[] { at }, null);
                methods[key] = m;
            }
            if (m != null) Try(() => m.Invoke(c, at == null ? null : new[] { arg }));
        }

        private static void Try(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Console.Error.WriteLine("[Exception] " + e);
        }
    }
}
