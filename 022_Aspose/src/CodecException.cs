/// <summary>
/// Loader exception whose three constructors pass nothing, a message, or serialization data
/// straight to the base.
/// </summary>
internal sealed class CodecException : LoaderException
{
    public CodecException()
    {
    }

    public CodecException(string message) : base(message)
    {
    }

    protected CodecException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
