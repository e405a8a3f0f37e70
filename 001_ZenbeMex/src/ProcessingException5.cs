/// <summary>
/// Sealed serializable exception with four constructors: none, message, message with inner
/// exception, and the protected serialization constructor the runtime uses when deserializing.
/// </summary>
[System.Serializable]
internal sealed class ProcessingException5 : System.Exception {
    public ProcessingException5() {
    }

    public ProcessingException5(string message) : base(message) { }

    public ProcessingException5(string message, System.Exception innerException) : base(message, innerException) { }

    protected ProcessingException5(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
}
