// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. Scenes are not written, so a scene's content appears as the scripts reach for it.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public class Object
    {
        string objName;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Component from = (Component)(Object)original;
            GameObject copy = new GameObject(from.gameObject.name + "(Clone)");
            // Only component types are copied; field values and child objects are not, unlike
            // Unity, which clones the whole hierarchy with its values.
            foreach (Component part in from.gameObject.comps)
            {
                if (!(part is Transform))
                {
                    copy.AddComponent(part.GetType());
                }
            }
            return (T)(Object)copy.GetComponent(original.GetType());
        }

        public static void Destroy(Object obj)
        {
            // The object goes at once, and a component passed here fails the cast, while Unity
            // destroys after the current frame's updates and accepts components.
            GameObject go = (GameObject)obj;
            if (go.activeInHierarchy)
            {
                Engine.Print("destroy " + go.path);
                Engine.Enabled(go, false);
            }
            go.transform.SetParent(null);
            Engine.roots.Remove(go);
            Drop(go);
        }

        static void Drop(GameObject go)
        {
            foreach (Component c in go.comps)
            {
                Engine.scripts.Remove(c as MonoBehaviour);
            }
            foreach (Transform t in go.transform.children)
            {
                Drop(t.gameObject);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        bool active = true;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool isActive)
        {
            this.name = name;
            active = isActive;
            transform = new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public string path
        {
            get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Engine.Print((value ? "show " : "hide ") + path);
            if (was != activeInHierarchy)
            {
                Engine.Enabled(this, value);
            }
        }

        // Returns the object's own component of that type; one of the stand-ins' components is added
        // where it is missing, one of the game's scripts only when the scene added it.
        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = comps.Find(c => type.IsInstanceOfType(c));
            // Unity gives null for a missing component instead.
            return found ?? Missing(type);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Below(this))
            {
                Component found = go.comps.Find(c => c is T);
                if (found != null)
                {
                    return (T)(object)found;
                }
            }
            return (T)(object)Missing(typeof(T));
        }

        static IEnumerable<GameObject> Below(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children)
            {
                foreach (GameObject g in Below(t.gameObject))
                {
                    yield return g;
                }
            }
        }

        Component Missing(Type type)
        {
            return type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract ? AddComponent(type) : null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.scripts.Add(mb);
                if (activeInHierarchy)
                {
                    Engine.Send(mb, "OnEnable");
                }
            }
            return c;
        }

        // The active object of that name; an inactive one gives null, and a name that no object
        // has makes one at the root.
        public static GameObject Find(string name)
        {
            bool exists = false;
            foreach (GameObject go in Engine.All())
            {
                if (go.name == name)
                {
                    if (go.activeInHierarchy)
                    {
                        return go;
                    }
                    exists = true;
                }
            }
            // Unity gives null here rather than making an object.
            return exists ? null : new GameObject(name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Positions just add up along the chain, and parent rotation and scale are ignored,
            // which Unity applies.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Transform parent
        {
            get { return parentT; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // Makes the missing children up to i, each named by its index and hidden, as a scene's
        // dialogs and parts wait to be shown.
        public Transform GetChild(int index)
        {
            // Unity throws for an index at or past childCount.
            while (children.Count <= index)
            {
                GameObject made = new GameObject(children.Count.ToString(), false);
                made.transform.SetParent(this, false);
            }
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Translate(float x, float y, float z)
        {
            position = position + new Vector3(x, y, z);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
    }
}
