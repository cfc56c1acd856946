using System;

/// <summary>
/// Sends an invite to the game with a localized message.
/// </summary>
public class InviteManager : SingletonMonoBehaviour<InviteManager>
{
    private const string INVITE_MESSAGE_KEY = "invite.message";

    /// <summary>
    /// The callback is true when the invite was sent.
    /// </summary>
    public void Invite(Action<bool> onFinished)
    {
        LLInviteManager.SendInvite(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(INVITE_MESSAGE_KEY), onFinished);
    }
}
