/// <summary>
/// An ApplicationException subtype with no extra state; each of its four constructors forwards to
/// the matching base constructor.
/// </summary>
internal sealed class ParseException4 : System.ApplicationException
{
    public ParseException4()
    {
        /* Empty stub */
    }

    public ParseException4(string message) : base(message)
    {
        /* Empty stub */
    }

    public ParseException4(string message, System.Exception innerException) : base(message, innerException)
    {
        /* Empty stub */
    }

    /// <summary>
    /// Used when the exception is rebuilt from serialized data.
    /// </summary>
    public ParseException4(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
        /* Empty stub */
    }
}
