namespace Zentadex
{
    /// <summary>
    /// The presence and window texts that TeamsLocalizer's tables hold for each language.
    /// </summary>
    internal enum TeamsPresenceStates
    {
        close,
        joinmeetup,
        title,
        unknown,
        offline,
        available,
        away,
        busy,
        do_not_disturb,
        idle,
        on_the_phone,
        be_right_back,
        presenting,
        focusing,
        in_a_meeting,
        on_shift,
        off_shift,
        new_activity,
        connection_error,
        authentication_failed,
        no_network,
        general_error
    }
}
