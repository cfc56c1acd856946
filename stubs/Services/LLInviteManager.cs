// Stand-in for the invite service: every invite is reported sent.
using System;

public static class LLInviteManager
{
    public static void SendInvite(string message, Action<bool> onFinished)
    {
        Console.WriteLine("invite: " + message);
        onFinished(true);
    }
}
