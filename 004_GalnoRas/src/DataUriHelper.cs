using System;
using System.IO;

/// <summary>
/// Helper methods for Base64
/// </summary>
internal static class DataUriHelper
{
    /// <summary>
    /// Encodes a stream into its Base64 string representation.
    /// </summary>
    /// <param name="inputStream">The input stream.</param>
    /// <param name="resetPosition">
    /// <c>true</c>  if the position in the stream should be restored after the operation. Stream needs to be a seekable
    /// one in this case; otherwise, it's an error.
    /// <c>false</c> if the position in the stream should not be restored.</param>
    /// <returns>The Base64 string representation of the specified stream.</returns>
    internal static string EncodeToBase64(System.IO.Stream inputStream, bool resetPosition)
    {
        return Convert.ToBase64String(StreamUtilities.ReadAllBytes(inputStream, resetPosition));
    }

    /// <summary>
    /// Decodes a string and writes the binary into the given stream.
    /// </summary>
    /// <param name="input">The Base64 string to decode.</param>
    /// <param name="outputStream">The output stream to write the decoded bytes.</param>
    /// <param name="resetPosition">
    /// <c>true</c>  if the position in the stream should be reset after the operation. Stream needs to be a seekable one in this case; otherwise, it's an error.<br/>
    /// <c>false</c> if the position in the stream should not be reset.</param>
    /// <exception cref="System.ArgumentException">Output stream should be writable - outputStream</exception>
    /// <exception cref="System.ArgumentException">Output stream should be seekable in order to reset pointer - outputStream</exception>
    internal static void DecodeFromBase64(string input, System.IO.Stream outputStream, bool resetPosition)
    {
        // Both stream checks run before decoding, so an unusable stream fails before the input is
        // parsed.
        if (!outputStream.CanWrite)
        {
            throw new ArgumentException("Output stream should be writable", "outputStream");
        }

        if (resetPosition && !outputStream.CanSeek)
        {
            throw new ArgumentException("Output stream should be seekable in order to reset pointer", "outputStream");
        }

        // Malformed Base64 throws FormatException here, before any byte is written.
        byte[] bytes = Convert.FromBase64String(input);
        outputStream.Write(bytes, 0, bytes.Length);

        if (resetPosition)
        {
            // Moves back by the bytes just written. Example: at position 10, writing 6 bytes
            // reaches 16, and this returns to 10.
            outputStream.Seek(-bytes.Length, SeekOrigin.Current);
        }
    }

    /// <summary>
    /// Extracts the Base64 data from a URI.
    /// </summary>
    /// <param name="dataUri">The URI with binary data embedded.</param>
    /// <returns>The Base64 string if the URI was of correct structure; <c>null</c> otherwise.</returns>
    internal static string ExtractBase64FromDataUri(string dataUri)
    {
        // Null, empty or whitespace input throws. Every other malformed URI returns null instead.
        if (TextDirectionAlt.bxfi(dataUri))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with dataURI"), "dataUri");
        }

        string trimmed = dataUri.Trim();
        if (!SubString.Create(trimmed, 0, 5).GetValue().Equals("data:", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // A null result means the ";base64," marker is missing after the "data:" prefix, which is
        // treated as the wrong structure.
        if (TextDirectionAlt.bxfi(trimmed, "data:", ";base64,", 0, 0, false, TextDirectionAlt.Direction.FromStartToEnd, StringComparison.OrdinalIgnoreCase) == null)
        {
            return null;
        }

        // Searches from the end, so the payload is the text after the last "base64,". Example:
        // "data:image/png;base64,iVBO" gives "iVBO".
        string base64 = TextDirectionAlt.bxfi(trimmed, "base64,", false, TextDirectionAlt.Direction.FromEndToStart, StringComparison.OrdinalIgnoreCase);
        // A URI with no payload after the marker returns null rather than an empty string.
        if (TextDirectionAlt.bxfi(base64))
        {
            return null;
        }

        return base64;
    }
}
