// Stand-in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661 // == and != compare as the engine does; Equals stays by reference
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes effect at the end of the frame, children with it.
        /// </summary>
        public static void Destroy(Object o) => Engine.pendingDestroy.Add(o);

        public static void DontDestroyOnLoad(Object o) => Engine.kept.Add(o is Component c ? c.gameObject : (GameObject)o);

        /// <summary>
        /// An active scene copy of the object, its children and its components with their field values.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            int first = Engine.objects.Count;
            // The copy keeps the original's name here, while Unity's Instantiate adds "(Clone)" to
            // the name of the root copy.
            GameObject copy = original.Copy(null);
            if (!Engine.loading)
            {
                Engine.Activate(Engine.objects.Skip(first));
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool prefab;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        // In the scene, active and not destroyed: only such objects get messages and are found.
        internal bool Live => this && activeInHierarchy && !Root.prefab;

        GameObject Root => transform.parent ? transform.parent.gameObject.Root : this;

        bool IsIn(GameObject ancestor) => this == ancestor || (transform.parent && transform.parent.gameObject.IsIn(ancestor));

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour b && !Engine.loading && Live)
            {
                b.awoken = true;
                Engine.Send(b, "Awake");
                Engine.Send(b, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The first component whose type, or a base type of it, has this name.
        /// </summary>
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c =>
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            return Engine.objects.Where(go => go.activeInHierarchy && go.IsIn(this)).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public void SetActive(bool value)
        {
            bool activating = value && !activeSelf;
            activeSelf = value;
            // Deactivating sends no OnDisable in this stub, while Unity calls OnDisable on each
            // enabled behaviour that leaves the active hierarchy.
            if (activating && !Engine.loading && Live)
            {
                Engine.Activate(Engine.objects.Where(go => go.IsIn(this)));
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A name with slashes matches only an object named exactly so here, while Unity reads it
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(go => go.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined just gives no objects in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(go => go.tag == tag).ToArray();

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => c.Clone(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Clone(GameObject owner)
        {
            // Fields are copied as they stand, so references to objects in the same hierarchy and
            // any lists stay shared with the original, while Unity's Instantiate points such
            // references at the copies and copies serialized lists.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour b)
            {
                b.awoken = b.started = false;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Children follow their parent's position; scale and rotation are not passed on.
        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal bool Live => this && gameObject.Live;

        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => new Coroutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);

        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName);
    }

    public class Animator : Component
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();

        public int GetInteger(string parameter) => integers.GetValueOrDefault(parameter);
        public void SetInteger(string parameter, int value) => integers[parameter] = value;
    }

    /// <summary>
    /// The screen is 800 x 600 pixels; orthographic size 5 makes 60 pixels a world unit, and the
    /// screen's centre is the camera's x and y.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (screen.x - 400) / 60, at.y + (screen.y - 300) / 60, at.z + screen.z);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Prints each sound it plays; it is playing until the clip's length has passed in real time.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        float endTime;

        public bool isPlaying => Engine.frame * Engine.frameTime < endTime;

        public void Play()
        {
            Stop();
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip sound)
        {
            Engine.Print("sound " + sound.name);
            endTime = Math.Max(endTime, Engine.frame * Engine.frameTime + sound.length);
        }

        public void Stop() => endTime = 0;
    }
}
