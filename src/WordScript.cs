using UnityEngine;

/// <summary>
/// A letter tile of the riddle scene. Its object is named by its number.
/// </summary>
public class WordScript : MonoBehaviour
{
    private int numWrd;
    private string harf;
    private bool touched;

    public void setWrd(int num, string hrf)
    {
        numWrd = num;
        harf = hrf;
    }

    public int getNumWrd()
    {
        return numWrd;
    }

    public string getHarf()
    {
        return harf;
    }

    public bool isTouched()
    {
        return touched;
    }

    public void setTouched(bool tch)
    {
        touched = tch;
    }
}
