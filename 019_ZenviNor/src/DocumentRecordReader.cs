/*
 * Reads a resource record from the stream, wraps it in a ClonedStyle and then tries to read a
 * cached style block after it.
 */
using System;
using System.IO;

internal sealed class DocumentRecordReader : EntryReaderBase
{
    internal override RecordBase7 ReadEntry(BinaryReader reader)
    {
        var style = new ClonedStyle((ResourceRecord)new RecordReaderText().ReadEntry(reader));

        // If reading the trailing block throws ArgumentOutOfRangeException, the style is returned
        // without a cached style.
        try
        {
            style.SetCachedStyle((SignedBlock)new ArrayBlockReader().ReadEntry(reader));
        }
        catch (ArgumentOutOfRangeException)
        {
        }

        return style;
    }
}
