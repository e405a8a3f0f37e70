/// <summary>
/// Message-less exception raised when parsed font data fails a structural check.
/// </summary>
internal sealed class MalformedDataException : System.Exception {
    public MalformedDataException() {
    }
}
