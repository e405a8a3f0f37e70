/// <summary>
/// An exception type over ExceptionBase with the four usual constructors, each passing its
/// arguments straight to the base, including the serialization constructor.
/// </summary>
internal class PipelineException : ExceptionBase
{
    // Constructors
    public PipelineException() { }

    public PipelineException(string message) : base(message) { }

    public PipelineException(string message, System.Exception innerException) : base(message, innerException) { }

    public PipelineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
