/*
 * Exposes a wrapped stream for exactly one use: OpenStream, CopyTo and Clone each claim that use
 * under a lock, and any second call throws InvalidOperationException.
 */
using System.IO;
internal sealed class CmsProcessableStream : ContentSourceBase, ContentReader2 {
    private Stream stream;
    private bool used;
    public CmsProcessableStream(Stream input) {
        stream = input;
    }
    public Stream OpenStream() {
        EnsureSingleUse();
        return stream;
    }
    public void CopyTo(Stream output) {
        EnsureSingleUse();
        try {
            StreamUtility.CopyStream(stream, output);
        } finally {
            // The stream is closed even when copying fails, whereas OpenStream leaves closing to
            // the caller.
            stream.Close();
        }
    }
    /// <summary>
    /// Returns the wrapped stream itself rather than a copy, and this uses up the single use.
    /// </summary>
    public object Clone() {
        return OpenStream();
    }
    private void EnsureSingleUse() {
        lock (this) {
            if (used) {
                throw new System.InvalidOperationException("CmsProcessableInputStream can only be used once");
            }
            used = true;
        }
    }
}
