/// <summary>
/// Exception derived from ParseException that adds no state; every constructor passes its arguments
/// unchanged to the matching base constructor, including the serialization one.
/// </summary>
internal class ProcessingException2 : ParseException
{
    public ProcessingException2()
    {
    }

    public ProcessingException2(string message)
        : base(message)
    {
    }

    public ProcessingException2(string message,
                                System.Exception innerException)
        : base(message,
               innerException)
    {
    }

    public ProcessingException2(System.Runtime.Serialization.SerializationInfo info,
                                System.Runtime.Serialization.StreamingContext context)
        : base(info,
               context)
    {
    }
}
