/*
 * Converts between streams and Base64 text, and pulls the Base64 payload out of a data URI.
 * Encoding reads the whole stream through StreamGuard. Decoding writes the decoded bytes and can
 * seek back, so the caller can read them from where writing began.
 */
using System;
using System.IO;

internal static class Base64DataUri {
    internal static string EncodeStreamToBase64(Stream stream, bool resetPosition) {
        return Convert.ToBase64String(StreamGuard.ReadAllBytes(stream, resetPosition));
    }
    internal static void WriteBase64ToStream(string base64, Stream outputStream, bool resetPointer) {
        if (!outputStream.CanWrite) {
            throw new ArgumentException("Output stream should be writable", "outputStream");
        }
        if (resetPointer && !outputStream.CanSeek) {
            throw new ArgumentException("Output stream should be seekable in order to reset pointer", "outputStream");
        }
        byte[] bytes = Convert.FromBase64String(base64);
        outputStream.Write(bytes, 0, bytes.Length);
        if (resetPointer) {
            // Seeking back by the written length returns the pointer to where writing started,
            // which need not be position zero.
            outputStream.Seek(-bytes.Length, SeekOrigin.Current);
        }
    }
    internal static string ExtractBase64FromDataUri(string dataUri) {
        // A blank argument throws, while non-blank text that is not a Base64 data URI only yields
        // null.
        if (TextDirectionHelper.IsBlank(dataUri)) {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with dataURI"), "dataUri");
        }
        string trimmed = dataUri.Trim();
        if (!SubstringView.Create(trimmed, 0, 5).GetValue().Equals("data:", StringComparison.OrdinalIgnoreCase)) {
            return null;
        }
        // Only URIs that carry ';base64,' after 'data:' are accepted; any other data URI yields
        // null rather than an error.
        if (TextDirectionHelper.FindBetween(trimmed, "data:", ";base64,", 0, 0, false, TextDirectionHelper.Direction.Forward, StringComparison.OrdinalIgnoreCase) == null) {
            return null;
        }
        string payload = TextDirectionHelper.GetSubstringAfter(trimmed, "base64,", false, TextDirectionHelper.Direction.Backward, StringComparison.OrdinalIgnoreCase);
        // A URI such as 'data:text/plain;base64,' with nothing after the marker gives a blank
        // payload, so it returns null.
        if (TextDirectionHelper.IsBlank(payload)) {
            return null;
        }
        return payload;
    }
}
