namespace Zentadex
{
    /// <summary>
    /// How incoming call and meeting notifications are signalled. Stored as its number; a missing
    /// value reads as 0, so a fresh install signals every notification.
    /// </summary>
    public enum NotificationMode
    {
        on,
        onlyIdle,
        off
    }
}
