/// <summary>
/// Internal, non-inheritable exception raised with or without a text message.
/// </summary>
internal sealed class MessageException : System.Exception {
    public MessageException() {
    }
    public MessageException(string message) : base(message) {
    }
}
