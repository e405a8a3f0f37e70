/// <summary>
/// Exception whose Message property returns exactly the string given to its constructor.
/// </summary>
internal class ResourceException : System.Exception {
    internal string messageText;
    internal ResourceException(string message) {
        messageText = message;
    }
    public override string Message {
        get {
            return messageText;
        }
    }
}
