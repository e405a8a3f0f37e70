/*
 * Reads a pattern record into a CdrPattern and adds it to the document's pattern table under its
 * Id. The record must carry a 0x28 marker and a 16-bit field equal to 1. The bitmap bytes are then
 * read from the end of the section. If any check fails the method returns early and the pattern is
 * not added.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrPatternReader : RecordProcessorBase
{
    public CdrPatternReader()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader sreader, CdrReader doc, CdrObject @object, int sectionLength)
    {
        CdrPattern obj = @object as CdrPattern;
        if (obj == null)
            return;

        // Id is assigned before any check, so a rejected record still leaves obj.Id changed.
        obj.Id = sreader.ReadInt32();
        if (sreader.ReadInt32() != 0x28)
            return;

        var width = sreader.ReadInt32(); //width of pattern
        var height = sreader.ReadInt32(); //height of pattern
        sreader.GetStream().Seek(2, SeekOrigin.Current); 

        int unknown = sreader.ReadInt16();
        if (unknown != 1)
            return;

        sreader.GetStream().Seek(4, SeekOrigin.Current);
        // The stored value plus 23 is the number of bytes read below. A stored value of -23 gives
        // 0 and the method stops.
        int bmpLength = (sreader.ReadInt32() + 23);  // whole array length
        if (bmpLength == 0)
            return;

        // Skips sectionLength minus bmpLength bytes forward from the current position, so the
        // chunk read next is the last bmpLength bytes counted from here.
        sreader.GetStream().Seek(sectionLength - bmpLength, SeekOrigin.Current);

        var patternData = sreader.ReadChunk(bmpLength);

        // A short read at the end of the stream leaves width, height and content unset and the
        // pattern unregistered.
        if (bmpLength != (patternData.Buffer.Count))
            return;

        obj.Width = width;
        obj.Height = height;
        obj.Content = patternData;

        doc.Document.Patterns.Add(obj.Id, obj);
    }
}
