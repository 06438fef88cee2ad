// Stand-in for the Unity engine's player loop: the world of objects, scene loading, messages,
// coroutines, invokes and frames. The host (the start, or a test) registers how each scene is
// built, opens one and runs the frames. It is not Unity: it does only what the scripts rely on.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds a frame lasts.</summary>
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static int building;
        private static bool inFrame;
        private static int pendingScene = -1;

        internal static float scaledTime, unscaledTime, timeScale = 1;
        internal static int frameCount;
        internal static KeyCode pressedKey;
        internal static string guiClick;

        /// <summary>Everything the stand-ins printed, in order (the start shows it as it comes).</summary>
        public static readonly List<string> Printed = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Raised just before a scene load destroys the objects of the scene left.</summary>
        public static event Action SceneLoading;
        /// <summary>The OnGUI button labels drawn in the last frame.</summary>
        public static readonly List<string> GuiLabels = new List<string>();

        public static bool IsRunning { get; private set; } = true;
        public static int ActiveScene { get; private set; } = -1;

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToArray(); }
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void AddResource(string name, Object asset)
        {
            resources[name] = asset;
        }

        internal static Object LoadResource(string name)
        {
            Object found;
            return resources.TryGetValue(name, out found) ? found : null;
        }

        /// <summary>Destroys every object, the kept ones too, and starts the clocks again.</summary>
        public static void Reset()
        {
            Kill(roots.ToList());
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loads.Clear();
            nextFrame.Clear();
            resources.Clear();
            Printed.Clear();
            pendingScene = ActiveScene = -1;
            scaledTime = unscaledTime = 0;
            timeScale = AudioListener.volume = 1;
            pressedKey = KeyCode.None;
            guiClick = null;
            IsRunning = true;
        }

        /// <summary>Builds the scene at once, as the player does with its first scene.</summary>
        public static void Open(int buildIndex)
        {
            Load(buildIndex);
        }

        /// <summary>
        /// Runs the action as a scene file loads: Awake and OnEnable wait until all it made stands.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (var root in roots.ToArray())
                    Activate(root);
            }
        }

        /// <summary>Takes the object out of the scene: it gets no messages and is found by no search.</summary>
        public static T MakePrefab<T>(T go) where T : Object
        {
            var gameObject = go as GameObject ?? (go as Component).gameObject;
            roots.Remove(gameObject);
            gameObject.asset = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            pressedKey = key;
        }

        public static void ClickGui(string label)
        {
            guiClick = label;
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && IsRunning; i++)
                Frame();
        }

        /// <summary>Sends OnApplicationQuit, destroys every object and saves PlayerPrefs; the run ends.</summary>
        public static void Quit()
        {
            if (!IsRunning)
                return;
            foreach (var behaviour in Live())
                Message(behaviour, "OnApplicationQuit", out _);
            Kill(roots.ToList());
            PlayerPrefs.Save();
            IsRunning = false;
        }

        public static void Frame()
        {
            if (!IsRunning)
                return;
            inFrame = true;
            frameCount++;
            var actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in actions)
                action();
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                if (!behaviour.live)
                    continue;
                behaviour.started = true;
                object result;
                Message(behaviour, "Start", out result);
                if (result is IEnumerator)
                    StartCoroutine(behaviour, (IEnumerator)result);
            }
            foreach (var behaviour in Live())
            {
                if (behaviour.live && behaviour.started)
                    Message(behaviour, "Update", out _);
            }
            RunInvokes();
            RunCoroutines();
            GuiLabels.Clear();
            foreach (var behaviour in Live())
            {
                if (behaviour.live)
                    Message(behaviour, "OnGUI", out _);
            }
            StepLoads();
            inFrame = false;
            foreach (var obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
            pressedKey = KeyCode.None;
            guiClick = null;
            // Every frame adds exactly FrameTime, 0.02 s, to both clocks, while Unity's frame
            // lengths come from real time. For example, Run(1) runs RoundToInt(1 / 0.02) = 50
            // frames, and a WaitForSeconds(0.5) yielded at time 0 resumes 25 frames later at time
            // scale 1.
            unscaledTime += FrameTime;
            scaledTime += FrameTime * timeScale;
        }

        /// <summary>Runs an input event as the event system does: an exception is logged, not thrown.</summary>
        public static void Dispatch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception: " + e);
            }
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void OnNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static void LoadScene(int index)
        {
            // Called outside Frame, the scene is torn down and rebuilt before this call returns,
            // whereas Unity's SceneManager.LoadScene always finishes the load in a later frame.
            if (inFrame)
                pendingScene = index;
            else
                Load(index);
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            var operation = new AsyncOperation { scene = index };
            loads.Add(operation);
            return operation;
        }

        /// <summary>Progress climbs 5% a frame, stops at 90% until activation is allowed.</summary>
        private static void StepLoads()
        {
            foreach (var operation in loads.ToArray())
            {
                if (operation.progress < 0.9f - 0.001f)
                {
                    // Progress grows a fixed 0.05 each frame, whatever the scene, while Unity's
                    // follows the real loading work. It reaches 0.9 in the 18th frame; if
                    // activation is already allowed, the 19th frame sets pendingScene and the
                    // scene loads at the end of that same frame.
                    operation.progress = Math.Min(0.9f, operation.progress + 0.05f);
                }
                else if (operation.allowSceneActivation)
                {
                    loads.Remove(operation);
                    operation.progress = 1;
                    operation.isDone = true;
                    pendingScene = operation.scene;
                }
            }
        }

        private static void Load(int index)
        {
            Action build;
            if (!scenes.TryGetValue(index, out build))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered.");
                return;
            }
            SceneLoading?.Invoke();
            Kill(roots.Where(r => !r.persistent).ToList());
            loads.Clear();
            ActiveScene = index;
            Build(build);
        }

        internal static IEnumerable<MonoBehaviour> Live()
        {
            return roots.ToArray().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).Where(b => b.live).ToList();
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static void Added(Component component)
        {
            if (building == 0 && component.gameObject.activeInHierarchy)
                Activate(component.gameObject);
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (building > 0)
                return;
            if (go.activeInHierarchy)
                Activate(go);
            else
                Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var mono = behaviour as MonoBehaviour;
            if (mono == null || !mono.awoken || !behaviour.gameObject.activeInHierarchy || building > 0)
                return;
            if (behaviour.enabled)
                Enable(mono);
            else
                Disable(mono);
        }

        /// <summary>Awake (once) then OnEnable, component by component, down the hierarchy.</summary>
        private static void Activate(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy || behaviour.destroyed)
                    return;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Message(behaviour, "Awake", out _);
                }
                if (behaviour.enabled && go.activeInHierarchy)
                    Enable(behaviour);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                    Activate(child.gameObject);
            }
        }

        private static void Enable(MonoBehaviour behaviour)
        {
            if (behaviour.live)
                return;
            behaviour.live = true;
            Message(behaviour, "OnEnable", out _);
        }

        /// <summary>A behaviour that goes off loses its coroutines.</summary>
        private static void Disable(MonoBehaviour behaviour)
        {
            if (!behaviour.live)
                return;
            behaviour.live = false;
            // Here even setting enabled to false ends the behaviour's coroutines. In Unity,
            // disabling the component alone leaves them running, and only deactivating or
            // destroying the GameObject stops them.
            foreach (var coroutine in coroutines.Where(c => c.owner == (object)behaviour))
                coroutine.done = true;
            Message(behaviour, "OnDisable", out _);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var behaviour in Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
                Disable(behaviour);
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            {
                foreach (var below in Subtree(child.gameObject))
                    yield return below;
            }
        }

        internal static void Reparent(Transform transform, Transform parent, bool worldPositionStays)
        {
            var go = transform.gameObject;
            bool was = go.activeInHierarchy;
            var position = transform.position;
            var rotation = transform.rotation;
            if (transform.parentTransform != null)
                transform.parentTransform.children.Remove(transform);
            else
                roots.Remove(go);
            transform.parentTransform = parent;
            if (parent != null)
                parent.children.Add(transform);
            else if (!go.asset)
                roots.Add(go);
            if (worldPositionStays)
            {
                transform.position = position;
                transform.rotation = rotation;
            }
            if (was != go.activeInHierarchy)
                ActivationChanged(go);
        }

        internal static void DestroyLater(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            var go = obj as GameObject;
            if (go != null)
            {
                Kill(new List<GameObject> { go });
                return;
            }
            var component = (Component)obj;
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Disable(behaviour);
                if (behaviour.awoken)
                    Message(behaviour, "OnDestroy", out _);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        /// <summary>OnDisable for all, then OnDestroy for all, then all are gone.</summary>
        private static void Kill(List<GameObject> dying)
        {
            var all = dying.SelectMany(Subtree).Distinct().ToList();
            var behaviours = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours)
                Disable(behaviour);
            foreach (var behaviour in behaviours.Where(b => b.awoken))
                Message(behaviour, "OnDestroy", out _);
            foreach (var go in all)
            {
                go.destroyed = true;
                foreach (var component in go.components)
                    component.destroyed = true;
            }
            foreach (var go in dying)
            {
                var parent = go.transform.parentTransform;
                if (parent != null)
                    parent.children.Remove(go.transform);
                roots.Remove(go);
            }
        }

        /// <summary>Finds a method by name, private or public, on the behaviour's class or its bases.</summary>
        internal static bool Message(MonoBehaviour behaviour, string name, out object result)
        {
            result = null;
            var key = (behaviour.GetType(), name);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var type = behaviour.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                }
                methods[key] = method;
            }
            if (method == null)
                return false;
            try
            {
                result = method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("Exception in " + behaviour.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.frame = frameCount;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in a coroutine of " + coroutine.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            var seconds = coroutine.wait as WaitForSeconds;
            if (seconds != null)
                coroutine.until = scaledTime + seconds.seconds;
        }

        private static bool Ready(Coroutine coroutine)
        {
            if (coroutine.wait is WaitForSeconds)
                return scaledTime >= coroutine.until - 0.0001f;
            if (coroutine.wait is Coroutine)
                return ((Coroutine)coroutine.wait).done;
            if (coroutine.wait is AsyncOperation)
                return ((AsyncOperation)coroutine.wait).isDone;
            // Any other yielded value resumes on the next frame here, including WaitForEndOfFrame,
            // WaitForFixedUpdate and any CustomYieldInstruction such as WaitUntil. Unity instead
            // waits for the end of the frame, the fixed step, or until keepWaiting turns false.
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed)
                    coroutine.done = true;
                if (!coroutine.done && coroutine.frame < frameCount && Ready(coroutine))
                    Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add((owner, method, scaledTime + time, rate));
        }

        /// <summary>Invokes run on scaled time until their behaviour is destroyed.</summary>
        private static void RunInvokes()
        {
            var due = invokes.Where(i => scaledTime >= i.due - 0.0001f || i.owner.destroyed).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var invoke in due.Where(i => !i.owner.destroyed))
            {
                if (invoke.rate > 0)
                    invokes.Add((invoke.owner, invoke.method, invoke.due + invoke.rate, invoke.rate));
                Message(invoke.owner, invoke.method, out _);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy: serialized fields (public or [SerializeField]) are copied,
        /// arrays, lists and [Serializable] classes anew, references inside the copy point at the
        /// copies. An active copy gets Awake and OnEnable before it is returned.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            building++;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            finally
            {
                building--;
            }
            if (building == 0 && copy.activeInHierarchy)
                Activate(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Create(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
            }
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        yield return field;
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                object value;
                if (CopyValue(field.GetValue(source), map, out value))
                    field.SetValue(target, value);
            }
        }

        private static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            var type = value?.GetType();
            if (value == null || type.IsValueType || value is string)
                return true;
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped))
                    copy = mapped;
                return true;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    CopyValue(array.GetValue(i), map, out element);
                    newArray.SetValue(element, i);
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    object element;
                    CopyValue(item, map, out element);
                    list.Add(element);
                }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                copy = Create(type);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }
}
