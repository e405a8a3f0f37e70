internal sealed class ArchiveException : System.Exception {
    public ArchiveException(string message) {
        throw new System.Exception(message);
    }
}
