// Stand-in for the Unity player's frame loop: the host side that the example and the tests drive.
// It is the only public API here that Unity does not have. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Unscaled length of one frame, and of one physics step.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly List<string> gui = new List<string>();
        internal static double time;
        internal static int frameCount;
        static bool _loading;

        /// <summary>The page the game is hosted on (Application.absoluteURL).</summary>
        public static string AbsoluteUrl = string.Empty;

        /// <summary>Application.isPlaying; a test clears it for edit mode.</summary>
        public static bool IsPlaying = true;

        /// <summary>Input.mousePosition, in screen pixels.</summary>
        public static Vector3 MousePosition;

        /// <summary>The plain file that PlayerPrefs keeps its values in.</summary>
        public static string PlayerPrefsPath = "PlayerPrefs.txt";

        /// <summary>The texts that OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<string> GuiTexts
        {
            get { return gui; }
        }

        /// <summary>
        /// Builds a scene as Unity loads one: the objects made in build are woken (Awake, OnEnable)
        /// only once all of them exist and their fields are set.
        /// </summary>
        public static void Load(Action build)
        {
            _loading = true;
            try
            {
                build();
            }
            finally
            {
                _loading = false;
            }
            foreach (GameObject go in _objects.Where(o => o.transform.parent == null).ToList())
                Wake(go);
        }

        /// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void KeyDown(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void KeyUp(KeyCode key)
        {
            held.Remove(key);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }
            // One FixedUpdate and one physics step per frame whenever timeScale is above zero,
            // whatever its value; in Unity the number of fixed steps per frame grows or shrinks
            // with timeScale and the frame's length.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Each("Update");
            ResumeCoroutines(false);
            Each("LateUpdate");
            gui.Clear();
            // OnGUI runs once per frame here; Unity calls it at least twice per frame, for the
            // layout and repaint events, and again for each input event.
            Each("OnGUI");
            ResumeCoroutines(true);
            // An OnDisable may destroy more; those go in this frame too.
            while (_pendingDestroy.Count > 0)
            {
                Object o = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            down.Clear();
            time += Time.deltaTime;
        }

        /// <summary>Destroys the whole scene and resets time, input and the loop.</summary>
        public static void Unload()
        {
            foreach (GameObject go in _objects.Where(o => o.transform.parent == null).ToList())
                DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            held.Clear();
            down.Clear();
            gui.Clear();
            Physics.Clear();
            time = 0;
            frameCount = 0;
            Time.timeScale = 1;
            MousePosition = Vector3.zero;
        }

        #region scene

        internal static void AddToScene(GameObject go)
        {
            go.inScene = true;
            _objects.Add(go);
        }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            return _objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToList();
        }

        static List<MonoBehaviour> Live()
        {
            return _objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(m => m.live).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                // One that came alive during this frame waits for its Start in the next.
                if (mb.live && mb.started)
                    Call(mb, message, null);
            }
        }

        static bool CanRun(MonoBehaviour mb)
        {
            return !_loading && !mb.destroyed && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Awake once, then OnEnable if enabled, on an object that has become active.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (!CanRun(mb))
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.live && CanRun(mb))
            {
                mb.live = true;
                Call(mb, "OnEnable", null);
            }
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                Wake(mb);
            foreach (Transform child in go.transform.children.ToList())
                Wake(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
                Wake(mb);
            else
                Sleep(mb);
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.live)
                return;
            mb.live = false;
            Call(mb, "OnDisable", null);
        }

        /// <summary>OnDisable for the object and its children; their coroutines end.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                Deactivate(child.gameObject);
        }

        internal static void Destroy(Object o, bool immediate)
        {
            if ((object)o == null || o.destroyed)
                return;
            if (immediate)
                DestroyNow(o);
            else if (!_pendingDestroy.Contains(o))
                _pendingDestroy.Add(o);
        }

        /// <summary>
        /// Scripts get OnDisable but never OnDestroy, which Unity sends when it destroys an object
        /// or component.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                Deactivate(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
                go.transform.SetParentQuiet(null);
                _objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.SetActiveQuiet(source.activeSelf);
            go.transform.SetParentQuiet(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.owner = go;
                if (c is Behaviour b)
                    ((Behaviour)clone).SetEnabledQuiet(b.enabled);
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies the fields that the component's own classes declare, pointing references into the copied hierarchy at the copies.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Values that are not Objects, such as a List or a plain class, are assigned
                    // as they are, so the original and the copy share one instance, and private
                    // fields without SerializeField are copied too; Unity's Instantiate copies
                    // only serialized fields and gives the copy its own lists and serializable
                    // class instances.
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if ((object)copy[i] != null && map.TryGetValue(copy[i], out mapped))
                                copy[i] = mapped;
                        }
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
            }
        }

        #endregion

        #region messages

        static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return _methods[(type, name)] = found;
        }

        /// <summary>Calls the message on the component if it has it; an exception is logged, not thrown.</summary>
        internal static object Call(MonoBehaviour mb, string message, object value)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static bool Has(MonoBehaviour mb, string message)
        {
            return Find(mb.GetType(), message) != null;
        }

        /// <summary>Sends a message to every script on the object, enabled or not.</summary>
        internal static bool Send(GameObject go, string message, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.destroyed && Has(mb, message))
                {
                    received = true;
                    Call(mb, message, value);
                }
            }
            return received;
        }

        internal static void SendMessage(GameObject go, string message, object value, bool upwards, bool requireReceiver)
        {
            bool received = false;
            for (Transform t = go.transform; t != null; t = upwards ? t.parent : null)
                received |= Send(t.gameObject, message, value);
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        #endregion

        #region coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    End(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                End(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w)
                c.resumeAt = time + w.seconds;
        }

        static void End(Coroutine c)
        {
            c.done = true;
            _coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName = null)
        {
            foreach (Coroutine c in _coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)).ToList())
                End(c);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToList())
            {
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame || (!endOfFrame && c.frame == frameCount))
                    continue;
                if (c.wait is WaitForSeconds && time + 1e-6 < c.resumeAt)
                    continue;
                if (c.wait is Coroutine child && !child.done)
                    continue;
                // Blocks the whole frame until the request ends; in Unity the coroutine only
                // waits, and frames keep running while the download is in progress.
                if (c.wait is WWW www)
                    www.Wait();
                Advance(c);
            }
        }

        #endregion
    }
}
