using System.IO;

/// <summary>
/// Detects signed data in a stream.
/// </summary>
internal static class SignedDataDetector
{
    /// <summary>
    /// Checks whether the stream holds signed data.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    /// <returns>True if the stream holds signed data.</returns>
    public static bool DetectSignedData(Stream stream)
    {
        // Needs a seekable stream. The position is restored so callers continue reading from where
        // they were.
        long curPos = stream.Position;
        var reader = new ElementTreeReader(stream);
        var res = reader.HasSignature();
        stream.Position = curPos;
        return res;
    }
}
