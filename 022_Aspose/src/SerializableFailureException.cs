/// <summary>
/// A CryptoException subtype offering the default, message and serialization constructors, each
/// passing its arguments straight to the base.
/// </summary>
internal sealed class SerializableFailureException : CryptoException {
    public SerializableFailureException() {
    }
    public SerializableFailureException(string message) : base(message) {
    }
    protected SerializableFailureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
