/*
 * Handles picking of world-space word buttons through 2D physics raycasts, in play state 0 and in
 * help state 10 for some help numbers. Pressing on a "word" object highlights the matching button
 * from the game manager's list, sends its getHarf value to UpdateTxt and counts it in typeLength.
 * Pressing on a "wrdTp" object whose name is the last counted index steps one pick back. Releasing
 * runs DropItem, which restores scale and colors and calls checkValid once typeLength reaches
 * ansLenght. chlsTyp decides whether picked buttons are only tinted (0 or 1), or are also grayed
 * and untagged so they can't be picked again (2).
 */
using UnityEngine;

public class InputWord : MonoBehaviour
{

    bool draggingItem = false;
    /// <summary>
    /// This is set on the first "word" hit of a press and cleared on release. Drag runs on every
    /// held frame, but this flag limits a press to one pick.
    /// </summary>
    bool clicked = false;
    GameObject draggedObject;
    [SerializeField] private GameManagerScript gmmaneder;
    [SerializeField] private LineRenderer line;
    private LineRenderer drawline;
    private WordScript wrdScript;
    int wrdtouch;
    private Color32 wrdColor = new Color32(255, 252, 144, 255);
    public int chlsTyp;
    /// <summary>
    /// Counts the picks toward the current answer. DropItem compares it with ansLenght and sets it
    /// back to 0 once it reaches that value.
    /// </summary>
    private int typeLength;
    public int ansLenght = 1;

    private void Start()
    {

    }

    void Update()
    {
        // In help state 10, input is taken only for help numbers 2, 3, 5, 13, 15 and 17. In any
        // other state a pending drop waits.
        if(gmmaneder.getGameState() == 0 || (gmmaneder.getGameState() == 10 && (gmmaneder.getHlpNum() == 2 || gmmaneder.getHlpNum() == 3 || gmmaneder.getHlpNum() == 5 || gmmaneder.getHlpNum() == 13 || gmmaneder.getHlpNum() == 15 || gmmaneder.getHlpNum() == 17)))
        {
            if (HasInput)
            {
                Drag();
            }
            else if (draggingItem || clicked)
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

        // A zero direction with distance .5 returns the colliders under the pointer point. Only
        // the first hit is examined.
        RaycastHit2D[] hit = Physics2D.RaycastAll(position, new Vector2(0f, 0f), .5f);
        if (hit.Length > 0)
        {
            RaycastHit2D tch = hit[0];
            if (tch.transform != null)
            {
                // A pick also needs isCnTch to allow touch. The !clicked test stops later frames
                // of the same press from adding more picks.
                if (tch.transform.tag == "word" && !clicked && gmmaneder.isCnTch())
                {
                    clicked = true;
                    draggingItem = true;
                    draggedObject = tch.transform.gameObject;
                    for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
                    {
                        wrdScript = gmmaneder.getWrdBtn()[i].GetComponent<WordScript>();
                        if (draggedObject.name == wrdScript.getNumWrd().ToString())
                        {
                            if (chlsTyp == 0 || chlsTyp == 1)
                            {
                                gmmaneder.getWrdBtn()[i].GetComponentInChildren<SpriteRenderer>().color = wrdColor;
                            }
                            else if (chlsTyp == 2)
                            {
                                gmmaneder.getWrdBtn()[i].GetComponentInChildren<SpriteRenderer>().color = Color.gray;
                                // Untagging takes the button out of later "word" hits. A "wrdTp"
                                // undo or the reset after checkValid tags it as "word" again.
                                gmmaneder.getWrdBtn()[i].tag = "Untagged";
                            }
                            typeLength++;
                            gmmaneder.UpdateTxt(wrdScript.getHarf());
                            draggedObject.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                        }
                    }
                }
                if (tch.transform.tag == "wrdTp")
                {
                    draggingItem = true;
                    draggedObject = tch.transform.gameObject;
                    // Only the entry named typeLength - 1 can be undone. For example, after three
                    // picks (typeLength 3), only "2" qualifies, and undoing it brings typeLength
                    // to 2.
                    if (draggedObject.name == (typeLength - 1).ToString())
                    {
                        // Outside help mode the undo always applies. In state 10, only help number
                        // 13 allows it.
                        if (gmmaneder.getGameState() != 10 || (gmmaneder.getGameState() == 10 && gmmaneder.getHlpNum() == 13))
                        {
                            if (chlsTyp == 2)
                            {
                                for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
                                {
                                    // The grayed button is found by matching TextMesh text, so
                                    // every button showing the same text is restored to white and
                                    // "word".
                                    if (draggedObject.GetComponentInChildren<TextMesh>().text == gmmaneder.getWrdBtn()[i].GetComponentInChildren<TextMesh>().text)
                                    {
                                        gmmaneder.getWrdBtn()[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                                        gmmaneder.getWrdBtn()[i].tag = "word";
                                    }
                                }
                            }
                            typeLength--;
                            gmmaneder.ClearLstchr();
                            gmmaneder.hlpSlctWrd(draggedObject.name);
                        }
                    }
                    gmmaneder.hlpSlctWrd(draggedObject.name);
                }

            }
        }

    }

    //Determine if there is a touch
    bool HasInput
    {
        get
        {
            return Input.GetMouseButton(0);
        }
    }


    void DropItem()
    {
        if (clicked)
        {
            clicked = false;
        }
        if (draggingItem)
        {
            draggingItem = false;
            // This undoes the 1.1 scale set in Drag. For chlsTyp 0 or 1 all buttons go back to
            // white. For chlsTyp 2 the gray marks stay until the answer is complete.
            draggedObject.transform.localScale = new Vector3(1, 1, 1);
            if (chlsTyp == 0 || chlsTyp == 1)
            {
                for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
                {
                    gmmaneder.getWrdBtn()[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                }
            }
        }
        // With the default ansLenght of 1, each single pick triggers checkValid on release.
        if (typeLength >= ansLenght)
        {
            gmmaneder.checkValid();
            typeLength = 0;
            for (int i = 0; i < gmmaneder.getWrdBtn().Count; i++)
            {
                if (chlsTyp == 2)
                {
                    gmmaneder.getWrdBtn()[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                    gmmaneder.getWrdBtn()[i].tag = "word";
                }
            }
        }
    }

    void startline(Vector3 vc1, Vector3 vc2)
    {
        vc1.z = 5;
        if (drawline.positionCount == 0)
        {
            wrdtouch++;
            drawline.positionCount = wrdtouch + 1;
            drawline.SetPosition(0, vc1);
            drawline.SetPosition(1, vc1);
        }
        else
        {
            wrdtouch++;
            drawline.positionCount = wrdtouch + 1;
            drawline.SetPosition(wrdtouch, vc1);
            drawline.SetPosition(wrdtouch - 1, vc1);
        }
    }

    void updateline(Vector3 vc2)
    {
        if (drawline.positionCount > 0)
        {
            drawline.SetPosition(wrdtouch , vc2);
        }
    }


}
