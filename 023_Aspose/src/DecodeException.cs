/// <summary>
/// A sealed ParseException that only forwards its message and optional inner exception to the base.
/// </summary>
internal sealed class DecodeException : ParseException
{
    public DecodeException(string message)
        : base(message)
    {
    }

    public DecodeException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}
