internal static class TextWriterExtensions
{
    #region Other

    /// <summary>
    /// Writes a part of a string, copying the data to a pooled array.
    /// </summary>
    public static void WriteRange(this System.IO.TextWriter writer, string text, int index, int count)
    {
        // Writing the whole string needs no copy.
        if (index == 0 && count == text.Length)
        {
            writer.Write(text);
        }
        else
        {
            ByteSpan<char> span = wsn.evxr(text, index, count);
            char[] buffer = sbo<char>.dwdm().dnav(span.eray());
            span.erbe(buffer);
            // Only the span's length is written, not the whole buffer.
            writer.Write(buffer, 0, span.eray());
            sbo<char>.dwdm().dnaw(buffer, false);
        }
    }

    #endregion
}
