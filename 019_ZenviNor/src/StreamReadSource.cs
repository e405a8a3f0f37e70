/// <summary>
/// Data reader that reads the whole stream at once.
/// </summary>
internal sealed class StreamReadSource : qis
{
    /// <summary>
    /// Read the entire array.
    /// </summary>
    /// <returns>The read array.</returns>
    protected override euh ReadStreamResult()
    {
                // A single Read call may return fewer bytes than the buffer holds, so reading repeats
                // until the buffer is full or the stream ends. The count actually read is what gets
                // reported.
                int bytesRead = 0;
                int n;
                while (bytesRead < dccb().Length && (n = dccd().Read(dccb(), bytesRead, dccb().Length - bytesRead)) > 0)
                    bytesRead += n;
                var result = new euh();
                // The result is always marked done, so no further read follows.
                result.benn = true;
                result.beno = bytesRead;
                return result;
    }
}
