// Stand-in for Unity's built-in components that the scripts reach for (renderers, text, sound,
// animation, colliders, the camera and 2D raycasts). What a person would see changing is printed.
using System.Collections.Generic;
using StandIns;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Vector2 size = new Vector2(1, 1);
    }

    public class TextMesh : Component
    {
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = Engine.Shown(this, this.value, value); }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            if (clip != null)
            {
                Engine.Print("sound " + clip.name);
            }
        }

        public void PlayOneShot(AudioClip c)
        {
            Engine.Print("sound " + c.name);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name)
            {
                h = h * 31 + c;
            }
            names[h] = name;
            return h;
        }

        public void SetTrigger(int id)
        {
            Engine.Print("trigger " + gameObject.path + " " + names[id]);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void Rebind()
        {
        }

        /// <summary>
        /// Length is always 0 here; Unity gives the length of the current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo();
        }
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;

        public Vector3 localScale
        {
            get { return transform.localScale; }
            set { transform.localScale = value; }
        }
    }

    public class LineRenderer : Component
    {
        public int positionCount;

        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 p)
        {
            Vector2 c = transform.position;
            return System.Math.Abs(p.x - c.x) <= size.x / 2 && System.Math.Abs(p.y - c.y) <= size.y / 2;
        }

        // The active objects whose collider holds the point, in the scene's order.
        internal static List<GameObject> At(Vector2 p)
        {
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject go in Engine.All())
            {
                BoxCollider2D box = go.comps.Find(c => c is BoxCollider2D) as BoxCollider2D;
                if (box != null && box.enabled && go.activeInHierarchy && box.Contains(p))
                {
                    hits.Add(go);
                }
            }
            return hits;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Direction and distance are ignored: only colliders that hold the origin are hit, in
        /// scene order, where Unity casts along the ray and orders hits by distance.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            List<GameObject> hits = BoxCollider2D.At(origin);
            return hits.ConvertAll(g => new RaycastHit2D { transform = g.transform }).ToArray();
        }
    }

    // The screen maps onto the world one to one.
    public class Camera : Behaviour
    {
        public static readonly Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
