// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): text,
// images, buttons, sliders, input fields and the canvas raycaster.
using System.Collections.Generic;
using StandIns;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value = "";

        public Color color = Color.white;

        public string text
        {
            get { return value; }
            set { this.value = Engine.Shown(this, this.value, value); }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        bool on = true;

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public bool interactable
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    Engine.Print("button " + gameObject.path + (value ? " on" : " off"));
                }
            }
        }
    }

    public class Slider : Component
    {
        /// <summary>
        /// Unity's Slider clamps value to its range; here any number is kept.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class GraphicRaycaster : Component
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Hits come from BoxCollider2D objects at the point, where Unity's raycaster hits UI
            // graphics under its canvas.
            foreach (GameObject go in BoxCollider2D.At(eventData.position))
            {
                resultAppendList.Add(new RaycastResult { gameObject = go });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
