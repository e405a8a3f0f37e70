using System;
using System.IO;

/// <summary>
/// Extension methods for text writers.
/// </summary>
internal static class TextWriterExtensions
{
    /// <summary>
    /// Writes the part of a string between the given indexes.
    /// </summary>
    public static void WriteSubstring(this TextWriter writer, String text, int startIndex, int endIndex)
    {
        // The whole string is written directly; any other range goes through a pooled buffer.
        if (startIndex == 0 && endIndex == text.Length)
        {
            writer.Write(text);
            return;
        }

        var escape = FontResolver.bizn(text, startIndex, endIndex);
        var escapeBuffer = BufferPool3<char>.Shared().clya(escape.bfbq());
        escape.bfbw((SpanView<char>)escapeBuffer);
        writer.Write(escapeBuffer, 0, escape.bfbq());
        // The rented buffer is returned to the pool after the write.
        BufferPool3<char>.Shared().clyb(escapeBuffer, false);
    }
}
