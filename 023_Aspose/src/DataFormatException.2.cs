/// <summary>
/// Exception for malformed data, derived from CodecException; each of its four constructors passes
/// its arguments straight to the base, including the serialization constructor used on
/// deserialization.
/// </summary>
internal class DataFormatException : CodecException
{

    public DataFormatException()
        : base()
    {
    }
    public DataFormatException(string message)
        : base(message)
    {
    }
    public DataFormatException(string message, System.Exception inner)
        : base(message, inner)
    {
    }
    public DataFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
