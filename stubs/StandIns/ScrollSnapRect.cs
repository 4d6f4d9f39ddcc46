// Stand-in for ScrollSnapRect, the paging scroll view of the season panel: RunOnStart snaps the
// view to startingPage.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int startingPage;
    public int currentPage;

    public void RunOnStart()
    {
        currentPage = startingPage;
    }
}
