/// <summary>
/// Adds no state of its own: all four constructors pass their arguments straight to ExceptionBase.
/// </summary>
internal sealed class StoreError : ExceptionBase {
    public StoreError() {
    }
    public StoreError(string message) : base(message) {
    }
    public StoreError(string message, System.Exception innerException) : base(message, innerException) {
    }
    public StoreError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
    }
}
