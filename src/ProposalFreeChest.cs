/*
 * A proposal that shows countdown text and opens the free chest popup.
 */
using UnityEngine;

public class ProposalFreeChest : ProposalBase
{
    [SerializeField]
    private tk2dTextMesh timer;

    public override void UpdateTimer(string time)
    {
        timer.text = time;
    }

    public override void OpenProposal()
    {
        GUIManager.ShowPopup(PopupType.FreeChest);
    }
}
