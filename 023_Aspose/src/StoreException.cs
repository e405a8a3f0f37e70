/// <summary>
/// Carries an ErrorCode fixed at construction. Wrap uses the default code and a resource-string
/// message, keeping the given exception as the inner one.
/// </summary>
internal sealed class StoreException : System.Exception {
    private readonly ErrorCode errorCode;
    internal StoreException(ErrorCode errorCode, string message, System.Exception innerException) : base(message, innerException) {
        this.errorCode = errorCode;
    }
    internal ErrorCode GetErrorCode() {
        return errorCode;
    }
    internal static StoreException Wrap(System.Exception exception) {
        return new StoreException(default(ErrorCode), ResourceStrings.GetString(-1405848591), exception);
    }
}
