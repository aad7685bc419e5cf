namespace Nirc.IRC
{
    /// <summary>
    /// What the user menu of a channel member asks for.
    /// </summary>
    public enum ChanAction
    {
        Whois,
        Notify,
        Ignore,
        Version,
        Finger,
        Time,
        Ping,
        Op,
        Deop,
        Voice,
        Devoice,
        Kick,
        Ban
    }
}
