/*
 * Base for proposal entries. It exposes the serialized type and root layout cell and lazily caches
 * the proposal and progress managers for subclasses. It also provides empty virtual hooks for the
 * timer text, opening and reloading, which subclasses override as needed.
 */
using UnityEngine;

public class ProposalBase : MonoBehaviour
{
    [SerializeField]
    protected ProposalType type;
    [SerializeField]
    GUILayoutCell proposalRootCell;

    public GUILayoutCell ProposalRootCell 
    {
        get
        {
            return proposalRootCell;
        }
    }
    public ProposalType Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Fetched on first access, and fetched again whenever the cached value is null.
    /// </summary>
    ProposalManager cachedProposalManager;
    protected ProposalManager CachedProposalManager
    {
        get
        {
            if (cachedProposalManager == null)
            {
                cachedProposalManager = ProposalManager.Instance;
            }
            return cachedProposalManager;
        }
    }
    ProgressManager cachedProgressManager;
    protected ProgressManager CachedProgressManager
    {
        get
        {
            if (cachedProgressManager == null)
            {
                cachedProgressManager = ProgressManager.Instance;
            }
            return cachedProgressManager;
        }
    }

    protected bool isAvailableForClick = true;

    public virtual void UpdateTimer(string time)
    {
    }

    public virtual void OpenProposal()
    {
    }

    public virtual void ReloadProposal()
    {
    }
}
