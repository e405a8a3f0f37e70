/*
 * Saves a document as HTML into a buffer and copies it to the output. The insertion bytes are
 * placed right after the first occurrence of the marker bytes; if the marker is absent, the buffer
 * is copied unchanged.
 */
using System;
using System.IO;

internal static class PdfHtmlExporter
{
    private static readonly byte[] marker;
    private static readonly byte[] insertion;

    public static void SaveHtmlDocument(this DraneZo.Document document, Stream output, DraneZo.HtmlSaveOptions options)
    {
        MemoryStream buffer = new MemoryStream();
        try
        {
            document.Save(buffer, options);
            byte[] bytes = buffer.ToArray();
            int index = ByteArrayExtensions.IndexOf(bytes, marker);
            if (index == -1)
            {
                output.Write(bytes, 0, bytes.Length);
                return;
            }

            // With a 100-byte result and a 5-byte marker at index 20, this writes 25 bytes, then
            // the insertion, then the remaining 75 bytes.
            output.Write(bytes, 0, index + marker.Length);
            output.Write(insertion, 0, insertion.Length);
            output.Write(bytes, index + marker.Length, bytes.Length - index - marker.Length);
        }
        finally
        {
            ((IDisposable)buffer).Dispose();
        }
    }
}
