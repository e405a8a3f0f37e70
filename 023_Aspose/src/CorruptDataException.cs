/// <summary>
/// An exception that has only a parameterless constructor and carries no message.
/// </summary>
internal sealed class CorruptDataException : System.Exception {
    public CorruptDataException() {}
}
