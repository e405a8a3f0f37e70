// --------------------------------------------------------------------
// Exception classes
// --------------------------------------------------------------------

internal sealed class ParseException4 : ParseExceptionBase
{
    /// <summary>
    /// Each constructor passes its arguments unchanged to ParseExceptionBase.
    /// </summary>
    public ParseException4() {}
    public ParseException4(string message) : base(message) {}
    /// <summary>
    /// The inner exception is forwarded together with the message.
    /// </summary>
    public ParseException4(string message, System.Exception inner) : base(message, inner) {}
    
    // Basic serialization constructor (preserving parent behavior)
    public ParseException4(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
}
