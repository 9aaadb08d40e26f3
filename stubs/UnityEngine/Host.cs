// Stand-in for the Unity engine's player: scenes, prefabs, the frame loop, coroutines and destroys.
// The program that plays the engine's part (example/) registers the scenes and prefabs and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class PendingLoad { public int index; public bool additive; public AsyncOperation op; }

        public static TextWriter Output = Console.Out;
        public static readonly List<string> LoadedScenes = new List<string>();
        public static int FrameCount { get; private set; }

        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<GameObject, string>> mouseEvents = new List<KeyValuePair<GameObject, string>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool building, prefabMode;
        private static float fixedAccumulator;

        public static void Print(string line) { Output.WriteLine(line); }

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // Objects made inside build are an asset: not in the scene, no messages, until instantiated.
        public static GameObject RegisterPrefab(string name, Func<GameObject> build)
        {
            prefabMode = true;
            try { return prefabs[name] = build(); }
            finally { prefabMode = false; }
        }
        internal static Object LoadPrefab(string name)
        {
            GameObject p;
            return prefabs.TryGetValue(name, out p) ? p : null;
        }

        // Forgets every scene object, prefab, scene and coroutine (a fresh start of the player).
        public static void Reset()
        {
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear(); pendingStart.Clear(); coroutines.Clear(); pendingLoads.Clear(); toDestroy.Clear();
            mouseEvents.Clear(); scenes.Clear(); prefabs.Clear(); LoadedScenes.Clear();
            FrameCount = 0; fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        internal static void Register(GameObject go)
        {
            if (prefabMode) go.isPrefab = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !building && !c.gameObject.isPrefab && c.gameObject.activeSelf) Awake(mb);
        }

        internal static void Activated(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) Awake(mb);
        }

        /// <summary>
        /// Only Awake is sent to the script here; Unity also sends OnEnable right after Awake.
        /// </summary>
        private static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            pendingStart.Add(mb);
            Call(mb, "Awake", null);
        }

        /// <summary>
        /// Only an exact name matches in this stub, where Unity's GameObject.Find also takes a path
        /// of parent and child names joined by a slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in objects)
                if (go.activeSelf && !go.destroyed && go.name == name) return go;
            return null;
        }

        // ---------- messages ----------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // Calls a message on a script; returns whether the script has it. Exceptions are logged as the console does.
        internal static bool Call(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        public static void LogException(Exception e)
        {
            string where = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n')[0].Trim();
                int cut = first.IndexOf(" in ");
                where = " (" + (cut > 0 ? first.Substring(0, cut) : first) + ")";
            }
            Print("error: " + e.GetType().Name + ": " + e.Message + where);
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeSelf) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.isEnabled && !mb.destroyed && go.activeSelf) Call(mb, message, null);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                if (!mb.started && mb.isEnabled && mb.gameObject.activeSelf)
                {
                    mb.started = true;
                    pendingStart.Remove(mb);
                    Call(mb, "Start", null);
                }
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co, false);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (name == null || co.methodName == name)) co.done = true;
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in coroutines) if ((object)co.owner.go == go) co.done = true;
        }

        private static void Advance(Coroutine co, bool atEndOfFrame)
        {
            co.resumeFrame = FrameCount;
            co.resumedAtEnd = atEndOfFrame;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeSelf)) co.done = true;
                if (co.done) { coroutines.Remove(co); continue; }
                object w = co.waitFor;
                bool ready;
                if (endOfFrame) ready = w is WaitForEndOfFrame && !(co.resumeFrame == FrameCount && co.resumedAtEnd);
                else if (co.resumeFrame == FrameCount || w is WaitForEndOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is WWW www) ready = www.isDone;
                else if (w is Coroutine other) ready = other.done;
                else ready = true;
                if (ready) Advance(co, endOfFrame);
            }
        }

        // ---------- objects ----------
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            toDestroy.Add(obj);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the scripts destroyed here, unlike Unity,
        /// which sends both.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            int first = objects.Count;
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            if (!building && !prefabMode)
                for (int i = first; i < objects.Count; i++)
                    if (objects[i].activeSelf) Activated(objects[i]);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.layer = src.layer;
            g.tag = src.tag;
            g.activeSelf = src.activeSelf;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (parent != null) g.transform.SetParentLocal(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = c.CloneFor(g);
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // Points references into the copied hierarchy at the copies.
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    if ((object)o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                        {
                            Object e = b.GetValue(i) as Object;
                            if ((object)e != null && map.ContainsKey(e)) b.SetValue(map[e], i);
                        }
                        f.SetValue(c, b);
                    }
                }
        }

        // ---------- scenes ----------
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        internal static void QueueLoad(int index, bool additive, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count) { Debug.Log("Level " + index + " couldn't be loaded"); return; }
            pendingLoads.Add(new PendingLoad { index = index, additive = additive, op = op });
        }

        private static void ProcessLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                if (!load.additive)
                {
                    foreach (GameObject go in objects.ToArray())
                        if (!go.destroyed && !go.transform.root.gameObject.dontDestroy && go.transform.parent == null) DestroyNow(go);
                    objects.RemoveAll(o => o.destroyed);
                    LoadedScenes.Clear();
                }
                int first = objects.Count;
                building = true;
                try { scenes[load.index].Value(); }
                catch (Exception e) { LogException(e); }
                finally { building = false; }
                LoadedScenes.Add(scenes[load.index].Key);
                Print("scene " + scenes[load.index].Key + " loaded");
                foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                    if (go.activeSelf) Activated(go);
                // Sources that play on awake start once the scene's scripts have woken.
                foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                    foreach (AudioSource a in go.GetComponents<AudioSource>())
                        if (go.activeSelf && !go.destroyed && a.playOnAwake && a.enabled) a.Play();
                if (load.op != null) load.op.Finish();
            }
        }

        // ---------- input events ----------
        public static void QueueMouseEvent(GameObject target, string message)
        {
            mouseEvents.Add(new KeyValuePair<GameObject, string>(target, message));
        }

        // ---------- the frame ----------
        public static void Step(float deltaTime)
        {
            FrameCount++;
            float dt = Math.Min(deltaTime, Time.maximumDeltaTime);
            Time.time += dt;
            Time.deltaTime = dt;
            ProcessLoads();
            RunStarts();

            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime, objects);
                RunStarts();
            }
            Time.deltaTime = dt;

            UIManager.ProcessKeyboard();
            foreach (KeyValuePair<GameObject, string> e in mouseEvents.ToArray())
                if (e.Key != null && e.Key.activeSelf) e.Key.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
            mouseEvents.Clear();

            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(false);
            foreach (GameObject go in objects.ToArray())
                if (go.activeSelf && !go.destroyed)
                    foreach (Animation a in go.GetComponents<Animation>()) a.Advance(dt);
            Broadcast("LateUpdate");
            ResumeCoroutines(true);

            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            if (toDestroy.Count > 0) objects.RemoveAll(o => o.destroyed);
            toDestroy.Clear();
            Input.EndFrame();
        }
    }
}
