using System;
using System.IO;

/// <summary>
/// Miscellaneous utility functions.
/// </summary>
internal static class DataUriHelper
{
    /// <summary>
    /// Converts base64 Url from stream.
    /// </summary>
    /// <param name="stream">Input stream.</param>
    /// <param name="leaveOpen">Should stream be left open after the copying.</param>
    /// <returns>Base64 string.</returns>
    internal static string ToBase64(Stream stream, bool leaveOpen)
    {
        return Convert.ToBase64String(StreamUtilities.ReadAllBytes(stream, leaveOpen));
    }

    /// <summary>
    /// Writes base64 string to stream.
    /// </summary>
    /// <param name="data">String with image data.</param>
    /// <param name="destination">Output stream.</param>
    /// <param name="leaveOpen">Should stream be left open after the copying.</param>
    internal static void WriteBase64(string data, Stream destination, bool leaveOpen)
    {
        // The destination must be writable. When leaveOpen is set, it must also be seekable.
        if (!destination.CanWrite)
        {
            throw new ArgumentException(
                StringTable.Lookup(678642456),
                StringTable.Lookup(678642545));
        }

        if (leaveOpen && !destination.CanSeek)
        {
            throw new ArgumentException(
                StringTable.Lookup(678642510),
                StringTable.Lookup(678642317));
        }

        // Invalid base64 throws FormatException before anything is written.
        byte[] buffer = Convert.FromBase64String(data);
        destination.Write(buffer, 0, buffer.Length);
        if (leaveOpen)
        {
            // Moves back to the start of the bytes just written so the caller can read them
            // directly. Writing 12 bytes at position 100 leaves the position at 100.
            destination.Seek(-buffer.Length, SeekOrigin.Current);
        }
    }

    /// <summary>
    /// Gets the payload of a data URI.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>The payload, or null.</returns>
    internal static string ExtractDataUriPayload(string path)
    {
        // Null or blank input throws; any other input that does not match returns null.
        if (TextFlow.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException(
                string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678642330)),
                StringTable.Lookup(678642400));
        }

        string urlPath = path.Trim();

        string dataUriPrefix = StringTable.Lookup(678475617);
        // Only the first 5 characters are compared with the prefix, ignoring case.
        if (!StringSlice.CreateSpan(urlPath, 0, 5).Substring().Equals(dataUriPrefix, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        if (TextFlow.FindBetween(urlPath, dataUriPrefix, StringTable.Lookup(678475614), 0, 0, false, TextFlow.Direction.Forward, StringComparison.OrdinalIgnoreCase) == (StringSlice)null)
        {
            return null;
        }

        // The payload is the text after the last separator, found by searching backward. An empty
        // or whitespace payload yields null.
        string svgData = TextFlow.SubstringAfter(urlPath, StringTable.Lookup(678540387), false, TextFlow.Direction.Backward, StringComparison.OrdinalIgnoreCase);
        if (TextFlow.IsNullOrWhiteSpace(svgData))
        {
            return null;
        }

        return svgData;
    }
}
