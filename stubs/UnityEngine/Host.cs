// Stand-in for what the engine's editor, scene files and player loop do: the build's scene list,
// scene loads, the frame loop (lifecycle messages, coroutines, animators, triggers, GUI,
// destruction), prefab assets, inspector-set fields and wired listeners, and a text "renderer".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<KeyValuePair<string, Action>> ms_lScenes = new List<KeyValuePair<string, Action>>();
        private static string ms_sPendingScene;
        private static AsyncOperation ms_aopPendingScene;

        private static readonly List<GameObject> ms_lObjects = new List<GameObject>();
        private static int ms_iHoldAwake;
        private static readonly List<Component> ms_lHeldComponents = new List<Component>();
        private static readonly List<GameObject> ms_lHeldDirty = new List<GameObject>();
        private static readonly List<Object> ms_lToDestroy = new List<Object>();
        private static readonly List<Coroutine> ms_lCoroutines = new List<Coroutine>();

        private static readonly List<(Animator animator, int trigger, float seconds, string function)> ms_lClipEvents = new List<(Animator, int, float, string)>();
        private static readonly List<(Animator animator, double due, string function)> ms_lPendingClipEvents = new List<(Animator, double, string)>();
        private static readonly List<(Animator animator, StateMachineBehaviour behaviour)> ms_lStateBehaviours = new List<(Animator, StateMachineBehaviour)>();
        internal static readonly List<Animator> ms_lTriggeredAnimators = new List<Animator>();

        private static Dictionary<(int, int), (Collider2D, Collider2D)> ms_dicOverlaps = new Dictionary<(int, int), (Collider2D, Collider2D)>();
        internal static readonly List<string> ms_lGuiBoxes = new List<string>();
        internal static readonly HashSet<string> ms_hsHeldButtons = new HashSet<string>();

        private static readonly Dictionary<(Type, string, int), MethodInfo> ms_dicMethods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> ms_dicSerializedFields = new Dictionary<Type, FieldInfo[]>();

        static Host()
        {
            // Number formatting and parsing use the invariant culture whatever the machine's
            // settings, unlike a Unity player, which keeps the system culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        #region Editor and scene files

        public static void AddScene(string name, Action build) { ms_lScenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>
        /// Loads a scene at once, as the player does with the first scene at launch.
        /// </summary>
        public static void LoadScene(string name) { LoadSceneNow(name, false); }

        /// <summary>
        /// An asset GameObject: it and its children get no messages and are never found or updated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.m_bAsset = true;
            return go;
        }

        public static void Set(object target, string field, object value) { FindField(target.GetType(), field).SetValue(target, value); }

        public static T Get<T>(object target, string field) { return (T)FindField(target.GetType(), field).GetValue(target); }

        public static void AddPersistentListener(UnityEventBase ev, Object target, string method, object argument = null)
        {
            ev.m_lPersistentCalls.Add(new PersistentCall { m_objTarget = target, m_sMethod = method, m_oArgument = argument });
        }

        public static void AddAnimationEvent(Animator animator, string trigger, float seconds, string function)
        {
            ms_lClipEvents.Add((animator, Animator.StringToHash(trigger), seconds, function));
        }

        public static void AddStateBehaviour(Animator animator, StateMachineBehaviour behaviour) { ms_lStateBehaviours.Add((animator, behaviour)); }

        public static void HoldButton(string name, bool held)
        {
            if (held)
                ms_hsHeldButtons.Add(name);
            else
                ms_hsHeldButtons.Remove(name);
        }

        private static FieldInfo FindField(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, kDeclared);
                if (f != null)
                    return f;
            }
            throw new ArgumentException("HOST: no field " + field + " in " + type.Name);
        }

        #endregion

        #region Frame loop

        /// <summary>
        /// One frame of 1/60 s: scene load, input, Start and Update, coroutines, animators, GUI,
        /// trigger contacts, end-of-frame coroutines, then destruction.
        /// </summary>
        public static void Step()
        {
            Time.Advance();
            if (ms_sPendingScene != null)
            {
                string sScene = ms_sPendingScene;
                AsyncOperation aop = ms_aopPendingScene;
                ms_sPendingScene = null;
                LoadSceneNow(sScene, true);
                aop.isDone = true;
            }
            Rewired.ReInput.OnFrameStart();

            List<MonoBehaviour> lBehaviours = LiveBehaviours();
            foreach (MonoBehaviour mb in lBehaviours)
            {
                if (mb.m_bAwoken && !mb.m_bStarted && mb.isActiveAndEnabled)
                {
                    mb.m_bStarted = true;
                    SendLifecycleMessage(mb, "Start");
                }
            }
            // Only Start, Update and OnGUI are sent each frame; Unity also sends FixedUpdate and
            // LateUpdate, which scripts run here never receive.
            foreach (MonoBehaviour mb in lBehaviours)
                if (mb.m_bStarted && mb.isActiveAndEnabled)
                    SendLifecycleMessage(mb, "Update");

            RunCoroutines(false);
            RunAnimators();

            ms_lGuiBoxes.Clear();
            // OnGUI runs once per frame here; Unity calls it at least twice a frame (layout and
            // repaint) and again for each input event.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.isActiveAndEnabled)
                    SendLifecycleMessage(mb, "OnGUI");

            RunTriggerContacts();
            RunCoroutines(true);

            // Every trigger set during the frame is cleared at its end; in Unity a trigger stays
            // set until a transition consumes it.
            foreach (Animator animator in ms_lTriggeredAnimators)
                animator.m_hsTriggers.Clear();
            ms_lTriggeredAnimators.Clear();

            Object[] aToDestroy = ms_lToDestroy.ToArray();
            ms_lToDestroy.Clear();
            foreach (Object obj in aToDestroy)
                DestroyNow(obj);
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.m_lComponents)
                    if (c is MonoBehaviour mb)
                        result.Add(mb);
            return result;
        }

        private static void RunAnimators()
        {
            // Every registered behaviour gets OnStateUpdate each frame while its animator is live,
            // with an empty AnimatorStateInfo and layer 0, and never OnStateEnter or OnStateExit;
            // Unity calls these per state as the state machine enters, stays in and leaves a
            // state.
            foreach (var entry in ms_lStateBehaviours.ToArray())
            {
                if (entry.animator && entry.animator.isActiveAndEnabled)
                {
                    try { entry.behaviour.OnStateUpdate(entry.animator, new AnimatorStateInfo(), 0); }
                    catch (Exception e) { LogException(e); }
                }
            }

            foreach (var pending in ms_lPendingClipEvents.ToArray())
            {
                if (Time.ms_dTime + 1e-6 < pending.due)
                    continue;
                ms_lPendingClipEvents.Remove(pending);
                if (pending.animator && pending.animator.isActiveAndEnabled)
                    pending.animator.gameObject.SendMessage(pending.function);
            }
        }

        internal static void OnAnimatorTrigger(Animator animator, int trigger)
        {
            foreach (var clipEvent in ms_lClipEvents)
                if (ReferenceEquals(clipEvent.animator, animator) && clipEvent.trigger == trigger)
                    ms_lPendingClipEvents.Add((animator, Time.ms_dTime + clipEvent.seconds, clipEvent.function));
        }

        /// <summary>
        /// Two live colliders on different objects, one of them a trigger, touch while their circles
        /// overlap; each object hears of the other when they begin and stop touching.
        /// </summary>
        private static void RunTriggerContacts()
        {
            List<Collider2D> lColliders = new List<Collider2D>();
            foreach (GameObject go in LiveObjects())
                foreach (Component c in go.m_lComponents)
                    if (c is Collider2D col && col.isActiveAndEnabled)
                        lColliders.Add(col);

            Dictionary<(int, int), (Collider2D, Collider2D)> dicNow = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> lEnters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < lColliders.Count; i++)
            {
                for (int j = i + 1; j < lColliders.Count; j++)
                {
                    Collider2D a = lColliders[i], b = lColliders[j];
                    // Unlike Unity, no Rigidbody2D is needed on either side for a contact. Only
                    // OnTriggerEnter2D and OnTriggerExit2D are sent, never OnTriggerStay2D, which
                    // Unity sends each physics step while they touch.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
                        continue;
                    (int, int) key = (a.GetInstanceID(), b.GetInstanceID());
                    dicNow[key] = (a, b);
                    if (!ms_dicOverlaps.ContainsKey(key))
                        lEnters.Add((a, b));
                }
            }
            List<(Collider2D, Collider2D)> lExits = new List<(Collider2D, Collider2D)>();
            foreach (var pair in ms_dicOverlaps)
                if (!dicNow.ContainsKey(pair.Key))
                    lExits.Add(pair.Value);
            ms_dicOverlaps = dicNow;

            foreach (var (a, b) in lEnters)
            {
                SendToScripts(a.gameObject, "OnTriggerEnter2D", b);
                SendToScripts(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in lExits)
            {
                SendToScripts(a.gameObject, "OnTriggerExit2D", b);
                SendToScripts(b.gameObject, "OnTriggerExit2D", a);
            }
        }

        private static void SendToScripts(GameObject go, string method, object argument)
        {
            if (!go || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_lComponents.ToArray())
                if (c is MonoBehaviour)
                    SendLifecycleMessage(c, method, argument);
        }

        #endregion

        #region Scenes

        internal static int SceneIndex(string name) { return ms_lScenes.FindIndex(scene => scene.Key == name); }

        internal static AsyncOperation RequestSceneLoad(string name)
        {
            ms_sPendingScene = name;
            ms_aopPendingScene = new AsyncOperation();
            return ms_aopPendingScene;
        }

        private static void LoadSceneNow(string name, bool bNotifyLoaded)
        {
            int iIndex = SceneIndex(name);
            foreach (GameObject go in LiveObjects())
                if (ReferenceEquals(go.transform.parent, null) && !go.m_bDontDestroyOnLoad)
                    DestroyNow(go);

            Hold();
            // A name not in the scene list gives index -1, so this throws after the current root
            // objects are already destroyed; Unity logs an error and leaves the loaded scene as it
            // is.
            ms_lScenes[iIndex].Value();
            Release();

            if (bNotifyLoaded)
                foreach (MonoBehaviour mb in LiveBehaviours())
                    if (mb.gameObject.activeInHierarchy)
                        SendLifecycleMessage(mb, "OnLevelWasLoaded", iIndex);
        }

        #endregion

        #region Objects and lifecycle

        internal static void RegisterObject(GameObject go) { ms_lObjects.Add(go); }

        internal static GameObject[] LiveObjects() { return ms_lObjects.FindAll(go => !go.m_bDestroyed && !go.m_bAsset).ToArray(); }

        internal static void MarkAsset(GameObject go)
        {
            go.m_bAsset = true;
            foreach (Transform child in go.transform.m_lChildren)
                MarkAsset(child.gameObject);
        }

        internal static void MarkDontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.m_bDontDestroyOnLoad = true;
        }

        private static void Hold() { ms_iHoldAwake++; }

        /// <summary>
        /// Ends a scene build or a copy: Awake then OnEnable run for the new scripts in creation
        /// order, then objects switched on or off meanwhile catch up.
        /// </summary>
        private static void Release()
        {
            if (--ms_iHoldAwake > 0)
                return;
            Component[] aHeld = ms_lHeldComponents.ToArray();
            GameObject[] aDirty = ms_lHeldDirty.ToArray();
            ms_lHeldComponents.Clear();
            ms_lHeldDirty.Clear();
            foreach (Component c in aHeld)
                if (c is MonoBehaviour mb)
                    SyncBehaviour(mb);
            foreach (GameObject go in aDirty)
                SyncLifecycle(go);
        }

        internal static void AttachComponent(GameObject go, Component component)
        {
            component.m_goOwner = go;
            go.m_lComponents.Add(component);
            if (ms_iHoldAwake > 0)
                ms_lHeldComponents.Add(component);
            else if (component is MonoBehaviour mb)
                SyncBehaviour(mb);
        }

        internal static void SyncLifecycle(GameObject go)
        {
            if (ms_iHoldAwake > 0)
            {
                ms_lHeldDirty.Add(go);
                return;
            }
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                SyncBehaviour(mb);
        }

        internal static void SyncLifecycle(Behaviour behaviour)
        {
            if (ms_iHoldAwake > 0)
                ms_lHeldDirty.Add(behaviour.gameObject);
            else if (behaviour is MonoBehaviour mb)
                SyncBehaviour(mb);
        }

        /// <summary>
        /// Brings one script in line with its object's state: Awake once when first active, OnEnable
        /// and OnDisable as it goes live or not; coroutines end when its object goes inactive.
        /// </summary>
        private static void SyncBehaviour(MonoBehaviour mb)
        {
            if (mb.IsDestroyed)
                return;
            bool bActive = mb.gameObject.activeInHierarchy;
            if (bActive && !mb.m_bAwoken)
            {
                mb.m_bAwoken = true;
                SendLifecycleMessage(mb, "Awake");
                bActive = !mb.IsDestroyed && mb.gameObject.activeInHierarchy;
            }
            if (!bActive)
                StopAllCoroutines(mb);
            if (!mb.m_bAwoken)
                return;
            if (bActive && mb.m_bEnabled && !mb.m_bOnEnableSent)
            {
                mb.m_bOnEnableSent = true;
                SendLifecycleMessage(mb, "OnEnable");
            }
            else if ((!bActive || !mb.m_bEnabled) && mb.m_bOnEnableSent)
            {
                mb.m_bOnEnableSent = false;
                SendLifecycleMessage(mb, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !ms_lToDestroy.Contains(obj))
                ms_lToDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                MonoBehaviour[] aScripts = go.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour mb in aScripts)
                    EndBehaviour(mb);
                MarkDestroyed(go);
                if (!ReferenceEquals(go.transform.parent, null))
                    go.transform.parent.m_lChildren.Remove(go.transform);
                ms_lObjects.RemoveAll(o => o.m_bDestroyed);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb)
                    EndBehaviour(mb);
                component.m_bDestroyed = true;
                component.gameObject.m_lComponents.Remove(component);
            }
            else
            {
                obj.m_bDestroyed = true;
            }
        }

        private static void EndBehaviour(MonoBehaviour mb)
        {
            StopAllCoroutines(mb);
            if (mb.m_bOnEnableSent)
            {
                mb.m_bOnEnableSent = false;
                SendLifecycleMessage(mb, "OnDisable");
            }
            if (mb.m_bAwoken)
                SendLifecycleMessage(mb, "OnDestroy");
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_bDestroyed = true;
            foreach (Component c in go.m_lComponents)
                c.m_bDestroyed = true;
            foreach (Transform child in go.transform.m_lChildren)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// Calls a message by name, public or not, from the most derived class up; an exception is
        /// logged and the frame goes on.
        /// </summary>
        internal static bool SendLifecycleMessage(object target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
                return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, int iParameters)
        {
            if (ms_dicMethods.TryGetValue((type, name, iParameters), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(kDeclared))
                    if (m.Name == name && m.GetParameters().Length == iParameters && !m.IsGenericMethod)
                        found = m;
            ms_dicMethods[(type, name, iParameters)] = found;
            return found;
        }

        internal static void LogException(Exception e) { Debug.LogError(e.ToString()); }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_mbOwner = owner, m_routine = routine };
            ms_lCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
                co.m_bDone = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in ms_lCoroutines)
                if (ReferenceEquals(co.m_mbOwner, owner))
                    co.m_bDone = true;
        }

        private static void Advance(Coroutine co)
        {
            try
            {
                if (!co.m_routine.MoveNext())
                {
                    co.m_bDone = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.m_bDone = true;
                LogException(e);
                return;
            }
            co.m_oWait = co.m_routine.Current;
            co.m_iWaitFrame = Time.frameCount;
            if (co.m_oWait is WaitForSeconds wait)
                co.m_dResumeTime = Time.ms_dTime + wait.m_fSeconds;
        }

        private static void RunCoroutines(bool bEndOfFrame)
        {
            foreach (Coroutine co in ms_lCoroutines.ToArray())
                if (!co.m_bDone && IsReady(co, bEndOfFrame))
                    Advance(co);
            ms_lCoroutines.RemoveAll(co => co.m_bDone);
        }

        private static bool IsReady(Coroutine co, bool bEndOfFrame)
        {
            if (co.m_oWait is WaitForEndOfFrame)
                return bEndOfFrame;
            if (bEndOfFrame)
                return false;
            if (co.m_oWait is Coroutine other)
                return other.m_bDone;
            if (co.m_oWait is AsyncOperation aop)
                return aop.isDone;
            if (co.m_oWait is WaitForSeconds)
                return Time.frameCount > co.m_iWaitFrame && Time.ms_dTime + 1e-6 >= co.m_dResumeTime;
            return Time.frameCount > co.m_iWaitFrame;
        }

        #endregion

        #region Serialized fields and copies

        private static bool IsSystemType(Type t) { return t.Assembly == typeof(object).Assembly || t.Assembly.FullName.StartsWith("System"); }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            // Nested containers such as List<int[]> or List<List<int>> pass this check, though
            // Unity's serializer does not store them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || IsSystemType(t))
                return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        /// <summary>
        /// Public fields and [SerializeField] ones, of every class up the hierarchy, that the
        /// engine's loader would store.
        /// </summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (ms_dicSerializedFields.TryGetValue(type, out FieldInfo[] cached))
                return cached;
            List<FieldInfo> result = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(kDeclared))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType))
                        result.Add(f);
            return ms_dicSerializedFields[type] = result.ToArray();
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>
        /// As the loader leaves them: a null array or List empty, a null string "", a null
        /// [Serializable] class with a parameterless constructor a new one.
        /// </summary>
        internal static void FillSerializedDefaults(object obj, int iDepth = 0)
        {
            if (iDepth > 7)
                return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || ft.IsPrimitive || ft.IsEnum)
                    continue;
                object value = f.GetValue(obj);
                if (value == null)
                {
                    if (ft == typeof(string))
                        value = string.Empty;
                    else if (ft.IsArray)
                        value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        value = Activator.CreateInstance(ft, true);
                    else
                        continue;
                    f.SetValue(obj, value);
                }
                if (ft != typeof(string) && !ft.IsArray && !IsList(ft) && !(value is UnityEventBase))
                {
                    FillSerializedDefaults(value, iDepth + 1);
                    if (ft.IsValueType)
                        f.SetValue(obj, value);
                }
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject goOriginal = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Hold();
            GameObject goCopy = CloneStructure(goOriginal, map);
            goCopy.name = goOriginal.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopySerializedFields(pair.Key, pair.Value, map);
            if (parent != null)
                goCopy.transform.SetParent(parent, false);
            Release();
            return map[original];
        }

        private static GameObject CloneStructure(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.m_bActiveSelf = original.m_bActiveSelf;
            copy.tag = original.tag;
            // Only the local position is copied; Unity's Instantiate also copies rotation, scale
            // and the other component state of the Transform.
            copy.transform.localPosition = original.transform.localPosition;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.m_lComponents)
            {
                if (c is Transform)
                    continue;
                Component cCopy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)cCopy).m_bEnabled = b.m_bEnabled;
                AttachComponent(copy, cCopy);
                map[c] = cCopy;
            }
            foreach (Transform child in original.transform.m_lChildren)
            {
                GameObject childCopy = CloneStructure(child.gameObject, map);
                childCopy.transform.m_trParent = copy.transform;
                copy.transform.m_lChildren.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, DeepCopy(f.GetValue(source), map));
        }

        /// <summary>
        /// Arrays, Lists and serializable objects are copied deep; references to objects inside the
        /// copied hierarchy point at their copies.
        /// </summary>
        internal static object DeepCopy(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is UnityEventBase ev)
                return ev.CopyPersistent(map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(DeepCopy(array.GetValue(i), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    copy.Add(DeepCopy(item, map));
                return copy;
            }
            object result = t.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(t);
            CopySerializedFields(value, result, map);
            return result;
        }

        #endregion

        #region Renderer

        /// <summary>
        /// What is on screen: every live active object under its parent, with its text, [locked]
        /// when not interactable, its image's sprite, its sprite's position, then the GUI boxes.
        /// </summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in LiveObjects())
                if (ReferenceEquals(go.transform.parent, null))
                    Describe(go, 0, sb);
            foreach (string box in ms_lGuiBoxes)
                sb.AppendLine("GUI box " + box);
            return sb.ToString();
        }

        private static void Describe(GameObject go, int iDepth, StringBuilder sb)
        {
            if (!go.activeSelf)
                return;
            sb.Append(' ', iDepth * 2).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null)
                sb.Append(" \"").Append(text.text.Replace("\n", " / ")).Append('"');
            Selectable selectable = go.GetComponent<Selectable>();
            if (selectable != null && !selectable.interactable)
                sb.Append(" [locked]");
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
                sb.Append(" <").Append(image.sprite.name).Append('>');
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null)
                sb.Append(" @(").Append(go.transform.position.x.ToString("0.##")).Append(", ").Append(go.transform.position.y.ToString("0.##")).Append(')');
            sb.AppendLine();
            foreach (Transform child in go.transform.m_lChildren)
                Describe(child.gameObject, iDepth + 1, sb);
        }

        #endregion
    }
}
