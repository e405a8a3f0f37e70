/*
 * Pops the top item from the reader, writes it into a new in-memory text stream through a format
 * string plus a second string, and reloads the reader from that stream.
 */
using System;
using System.IO;

internal class TextBlockWriter2 : NamedReference
{
    internal override void Accept(DocumentReader3 drawingData)
    {
        // A null reader or an empty item stack leaves the reader untouched.
        if (drawingData == null)
            return;
        if (drawingData.GetItemCount() < 1)
            return;
        TypedValue textReader = drawingData.PopItem();
        if (textReader != null)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            // The first string is used as a composite format with the popped item as its argument.
            writer.Write(ResourceStrings2.GetString(-923309554), (object)textReader);
            writer.Write(ResourceStrings2.GetString(-923334665));
            writer.Flush();
            // The stream is rewound so that LoadStream reads from the start.
            stream.Seek(0, SeekOrigin.Begin);
            drawingData.LoadStream(stream);
        }
        else
        {
            // A null popped item throws.
            throw new Exception(ResourceStrings2.GetString(-923435855));
        }
    }
}
