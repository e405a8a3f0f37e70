/// <summary>
/// An InvalidCastException subtype with the usual set of constructors, including the protected one
/// that serialization calls when a serialized instance is read back.
/// </summary>
[System.Serializable]
internal sealed class CastFailureException : System.InvalidCastException {
    public CastFailureException() {
    }
    public CastFailureException(string message) : base(message) {
    }
    public CastFailureException(string message, System.Exception innerException) : base(message, innerException) {
    }
    protected CastFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
