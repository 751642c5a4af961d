namespace RALRAREX.DCP555.CommLIB.Support
{
    /// <summary>
    /// The VoIP parameters VoIPComponentDB maps to device paths.
    /// </summary>
    public enum VoIPKeys
    {
        Redial,
        Hold,
        Resume,
        Answer,
        Hangup,
        Dial,
        Delete,
        Key,
        CallState,
        CallStateText,
        CallerID,
        DialString,
        IncomingCall,
        AutoAnswer,
        DoNotDisturb,
        Rings,
        Registered
    }
}
