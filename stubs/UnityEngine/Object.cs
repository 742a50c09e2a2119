// Stand-in for the Unity engine's object model: objects, components, behaviours, their messages and
// coroutines. A plain replacement so that the game's scripts run without Unity; it has no physics
// and no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of all the engine holds; it converts to false and equals null once destroyed.
    /// </summary>
    public class Object
    {
        #region 变量
        internal bool destroyed;
        private string objectName;
        #endregion

        #region 方法
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool alive
        {
            get { return !destroyed; }
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && obj.alive;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
                return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity's Object.ToString appends the type in parentheses after the name; this stub
            // returns only the name.
            return name;
        }

        /// <summary>
        /// Clones the object with its children and components, under parent when one is given.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject clone = Copy(original, parent);
            clone.name = original.name + "(Clone)";
            clone.Wake();
            return clone;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.active = original.active;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                    continue;
                // MemberwiseClone leaves references between copied components pointing at the
                // original's objects, whereas Unity points them at the clone's counterparts.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = false;
                clone.started = false;
                if (clone is MonoBehaviour behaviour)
                    behaviour.routines = new List<Coroutine>();
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Unity's Destroy waits until the end of the current frame; this stub destroys at
            // once.
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            if (gameObject.activeInHierarchy)
                gameObject.Sleep();
            List<GameObject> tree = gameObject.Tree();
            if (gameObject.transform.parent != null)
                gameObject.transform.parent.children.Remove(gameObject.transform);
            // No OnDestroy is sent to the destroyed behaviours, unlike in Unity.
            foreach (GameObject item in tree)
            {
                item.destroyed = true;
                GameObject.all.Remove(item);
                foreach (Component component in item.components)
                    component.destroyed = true;
            }
        }

        /// <summary>
        /// Keeps the object through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject;
            if (gameObject == null)
                gameObject = ((Component)target).gameObject;
            gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                if (!gameObject.activeInHierarchy)
                    continue;
                T component = gameObject.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// An object in the scene: a name, a tag, an active state, a transform and components.
    /// </summary>
    public sealed class GameObject : Object
    {
        #region 变量
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        public string tag = "Untagged";
        public readonly Transform transform;
        #endregion

        #region 方法
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            if (!value && activeInHierarchy)
                Sleep();
            active = value;
            // Activating sends only Awake to behaviours not yet woken, and never OnEnable as Unity
            // does.
            Wake();
        }

        /// <summary>
        /// This object and all below it, parents first.
        /// </summary>
        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in transform.children)
                tree.AddRange(child.gameObject.Tree());
            return tree;
        }

        /// <summary>
        /// Awake for each component below that is active and has not woken yet.
        /// </summary>
        internal void Wake()
        {
            foreach (GameObject gameObject in Tree())
            {
                foreach (Component component in gameObject.components.ToList())
                    component.WakeUp();
            }
        }

        /// <summary>
        /// Deactivation: coroutines stop and OnDisable is called on each woken behaviour below.
        /// </summary>
        internal void Sleep()
        {
            foreach (GameObject gameObject in Tree())
            {
                if (!gameObject.activeInHierarchy)
                    continue;
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken)
                        continue;
                    behaviour.StopAllCoroutines();
                    // OnDisable is sent even to a disabled behaviour; Unity sends it only to
                    // enabled ones.
                    behaviour.Send("OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            component.WakeUp();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Active objects only, as Unity does.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(item => item.activeInHierarchy).SelectMany(item => item.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform item = transform; item != null; item = item.parent)
            {
                T component = item.gameObject.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name on each behaviour of an active object, as physics and the
        /// Android side do.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            // A message nobody handles is silently dropped here, while Unity's default SendMessage
            // logs an error for a missing receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Unity also treats a name containing '/' as a path; this stub only compares whole
            // names.
            return all.FirstOrDefault(item => item.activeInHierarchy && item.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty result in this stub; Unity throws for tags not
            // defined in its tag manager.
            return all.Where(item => item.activeInHierarchy && item.tag == tag).ToArray();
        }
        #endregion
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        #region 变量
        internal bool awoken;
        internal bool started;
        #endregion

        #region 方法
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool alive
        {
            get { return !destroyed && !ReferenceEquals(gameObject, null); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// Awake once the object is active, except while a scene is being laid out: then after it.
        /// </summary>
        internal void WakeUp()
        {
            if (awoken || !gameObject.activeInHierarchy || SceneManagement.SceneManager.loading)
                return;
            awoken = true;
            if (this is MonoBehaviour behaviour)
                behaviour.Send("Awake");
        }
        #endregion
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Base of the game's scripts: the engine calls their messages by name, whatever their access.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region 变量
        internal List<Coroutine> routines = new List<Coroutine>();
        #endregion

        #region 方法
        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Calls the most derived method of that name, with value when it takes a parameter.
        /// </summary>
        internal void Send(string message, object value = null)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(item => item.Name == message);
                if (method == null)
                    continue;
                try
                {
                    method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            routines.Add(coroutine);
            if (!coroutine.Step())
                routines.Remove(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (!routines.Contains(coroutine) || coroutine.Waiting())
                    continue;
                if (!coroutine.Step())
                    routines.Remove(coroutine);
            }
        }
        #endregion
    }

    public sealed class Coroutine
    {
        #region 变量
        private readonly IEnumerator routine;
        private float wait;
        private int frame;
        #endregion

        #region 方法
        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Step()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext())
                return false;
            WaitForSeconds waitForSeconds = routine.Current as WaitForSeconds;
            // A yielded coroutine or enumerator waits just one frame here, where Unity waits for
            // it to finish.
            wait = waitForSeconds == null ? 0 : waitForSeconds.seconds;
            return true;
        }

        /// <summary>
        /// Not in the frame it yielded in, and not before its scaled seconds have passed.
        /// </summary>
        internal bool Waiting()
        {
            if (frame == Time.frameCount)
                return true;
            wait -= Time.deltaTime;
            return wait > 0.0001f;
        }
        #endregion
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
