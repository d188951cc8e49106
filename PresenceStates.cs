namespace Zentadex
{
    /// <summary>
    /// The presence shown in the Teams window.
    /// </summary>
    public enum PresenceStates
    {
        unknown,
        available,
        busy,
        do_not_disturb,
        focusing,
        presenting,
        on_the_phone,
        in_a_meeting,
        be_right_back,
        away,
        idle,
        offline
    }

    /// <summary>
    /// What a Teams window or toast shows: a call in progress, an incoming call, a meeting, a chat
    /// message, or nothing.
    /// </summary>
    public enum NotificationType
    {
        None,
        Call,
        IncomingCall,
        Meeting,
        IM
    }
}
