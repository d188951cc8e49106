namespace Zentadex
{
    /// <summary>
    /// Whether an application is capturing from a microphone.
    /// </summary>
    enum Microphone_Status
    {
        inactive,
        active
    }
}
