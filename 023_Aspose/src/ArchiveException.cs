/// <summary>
/// Exception that carries only a caller-supplied message and adds no state of its own.
/// </summary>
internal sealed class ArchiveException : System.Exception {
    public ArchiveException(string message) : base(message) {
    }
}
