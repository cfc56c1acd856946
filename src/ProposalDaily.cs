/*
 * A proposal that opens the daily gift screen by switching the game state.
 */
using UnityEngine;

public class ProposalDaily : ProposalBase
{
    public override void OpenProposal()
    {
        GameManager.Instance.CurrentGameState = GameState.Daily;
        base.OpenProposal();
    }
}
