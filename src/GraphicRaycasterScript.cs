/*
 * Lets the player pick word buttons on a UI canvas by holding the primary mouse button, but only
 * while the game manager reports state 0. Each frame Update either raycasts the canvas graphics
 * under the pointer or, after the button is released, ends the gesture. Drag marks matching
 * buttons in the manager's word-button list as touched and sends their getHarf value to UpdateTxt.
 * DropItem clears those flags and asks the manager to run checkValid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class GraphicRaycasterScript : MonoBehaviour
{

    GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    EventSystem m_EventSystem;

    /// <summary>
    /// Drag sets this when a "word" graphic is hit, so Update calls DropItem once after the button
    /// is released.
    /// </summary>
    bool draggingItem = false;

    GameObject draggedObject;
    [SerializeField] private GameManagerScript gmmaneder;
    [SerializeField] private LineRenderer line;
    private LineRenderer drawline;
    int wrdtouch;

    private void Start()
    {
        //Fetch the Raycaster from the GameObject (the Canvas)
        m_Raycaster = GetComponent<GraphicRaycaster>();
        //Fetch the Event System from the Scene
        m_EventSystem = GetComponent<EventSystem>();

        drawline = Instantiate(line);
        drawline.positionCount = 0;
    }

    void Update()
    {
        // Outside state 0 a held button is ignored and a pending drop waits until the state
        // returns to 0.
        if (gmmaneder.getGameState() == 0)
        {
            if (HasInput)
            {
                Drag();
            }
            else if (draggingItem)
            {
                DropItem();
            }
        }
    }
    Vector2 CurrentTouchPosition
    {
        get
        { return Camera.main.ScreenToWorldPoint(Input.mousePosition); }
    }

    void Drag()
    {
        Vector2 position = CurrentTouchPosition;

        //Set up the new Pointer Event
        m_PointerEventData = new PointerEventData(m_EventSystem);
        //Set the Pointer Event Position to that of the mouse position
        m_PointerEventData.position = Input.mousePosition;

        //Create a list of Raycast Results
        List<RaycastResult> results = new List<RaycastResult>();

        //Raycast using the Graphics Raycaster and mouse click position
        m_Raycaster.Raycast(m_PointerEventData, results);
        
        // Every hit tagged "word" is handled, not only the topmost, and the hit list is rebuilt on
        // every frame the button is held.
        foreach (RaycastResult result in results)
        {
            if (result.gameObject.tag == "word")
            {
                draggingItem = true;
                draggedObject = result.gameObject;
                for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
                {
                        WordScript wrdScript = gmmaneder.getWrdBtn()[i].GetComponent<WordScript>();
                        // A button matches when the hit object's name equals its getNumWrd number
                        // as text. The isTouched check means that holding over button "3" for 30
                        // frames sends its value to UpdateTxt once, not 30 times.
                        if (draggedObject.name == wrdScript.getNumWrd().ToString() && !wrdScript.isTouched())
                        {
                            wrdScript.setTouched(true);
                            gmmaneder.UpdateTxt(wrdScript.getHarf());
                        }
                }
            }
        }
    }

    //Determine if there is a touch
    bool HasInput
    {
        get
        {
            return Input.GetKey(KeyCode.Mouse0);
        }
    }

    void DropItem()
    {
        draggingItem = false;
        for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
        {
            WordScript wrdScript = gmmaneder.getWrdBtn()[i].GetComponent<WordScript>();
            // Clearing every touched flag before checkValid lets the next press pick the same
            // buttons again.
            wrdScript.setTouched(false);
        }
        gmmaneder.checkValid();
        wrdtouch = 0;
    }


}
