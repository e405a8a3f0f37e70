/// <summary>
/// Serializable exception type offering the usual message, inner-exception and serialization
/// constructors.
/// </summary>
[System.Serializable]
internal sealed class ProcessingException8 : ExceptionBase3
{
    public ProcessingException8()
    { }
    public ProcessingException8(string message)
        : base(message)
    { }
    public ProcessingException8(string message, System.Exception innerException)
            : base(message, innerException)
    { }
    /// <summary>
    /// Lets serialization rebuild the exception from stored info and context.
    /// </summary>
    protected ProcessingException8(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
    { }
}
