/// <summary>
/// An exception type with the three usual constructors, plus the serialization constructor that
/// runtime deserialization of a Serializable type calls.
/// </summary>
[global::System.Serializable]
internal sealed class ProcessingException7 : global::System.Exception
{
    public ProcessingException7() { }
    public ProcessingException7(string message) : base(message) { }
    public ProcessingException7(string message, global::System.Exception inner) : base(message, inner) { }
    private ProcessingException7(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
