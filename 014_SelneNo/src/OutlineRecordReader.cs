/*
 * Reads an outline (stroke) record from a CDR binary stream into a CdrOutline and adds it to the
 * document's outline table under its id. The byte layout depends on the file version: some padding
 * is skipped only from version 600 or 1300 on, and version 1300+ records carry a chain of tagged
 * blocks before the style fields. Objects that are not outlines are ignored without reading.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class OutlineRecordReader : RecordProcessorBase
{
    public OutlineRecordReader()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader dispatcher, CdrObject obj, int paletteIndex)
    {
        var outline = obj as CdrOutline;
        if (outline == null)
        {
            return;
        }

        var id = reader.ReadInt32();
        short i;
        int next = 0, per = 0;
        if (dispatcher.Version >= 1300)
        {
            next = 0;
            per = 0;

            // Each pass skips the previous pair's length, then reads a tag and a length; it stops
            // right after the pair tagged 1, before that pair's payload.
            while (next != 1)
            {
                reader.GetStream().Seek(per, SeekOrigin.Current);
                next = reader.ReadInt32();
                per = reader.ReadInt32();
            }
        }

        CdrColor color;
        System.Collections.Generic.List<int> dash_size = new System.Collections.Generic.List<int>();
        var linetype = (short) reader.ReadInt16();
        var caps = (short) reader.ReadInt16();
        var join = (short) reader.ReadInt16();
        if (dispatcher.Version < 1300 && dispatcher.Version >= 600)
            reader.GetStream().Seek(2, SeekOrigin.Current);
        double width = reader.ReadLength(dispatcher.BitDepth);
        // Stored in hundredths, e.g. 100 gives 1.0.
        var stretch = (double) reader.ReadInt16() / 100.0;
        if (dispatcher.Version >= 600)
            reader.GetStream().Seek(2, SeekOrigin.Current);
        double angle = reader.ReadAngle(dispatcher.BitDepth);
        if (dispatcher.Version >= 1300)
        {
            reader.GetStream().Seek(46, SeekOrigin.Current);
        }
        else if (dispatcher.Version >= 600)
        {
            reader.GetStream().Seek(52, SeekOrigin.Current);
        }

        color = reader.ReadColor(dispatcher.Version);
        reader.GetStream().Seek(
            dispatcher.Version < 600 ? 10 : 16,
            SeekOrigin.Current);

        var dash_array_size = (short) reader.ReadInt16();
        // Each dash entry is 2 bytes, so the count is capped by the bytes left; e.g. 50 entries
        // with 40 bytes left become 20.
        if (dash_array_size > reader.GetRemainingLength() / 2L) dash_array_size = (short) (reader.GetRemainingLength() / 2L);

        var fp = reader.GetStream().Position;

        for (i = 0; i < dash_array_size; i++)
        {
            dash_size.Add(reader.ReadInt16());
        }

        // The dash area is a fixed 20 bytes from fp however many entries were read, so the marker
        // ids sit at a fixed offset.
        reader.GetStream().Seek(fp + 20, SeekOrigin.Begin);
        var sidm = reader.ReadInt32(); // start id marker
        var eidm = reader.ReadInt32(); // end id marker

        outline.Id = id;
        outline.LineType = linetype;
        outline.CapsType = caps;
        outline.JoinType = join;
        outline.LineWidth = width;
        outline.Stretch = stretch;
        outline.Aangle = angle;
        outline.Color = color;
        outline.Color.RgbColorValue = ColorConverter4.ConvertColorToArgb(color, dispatcher.GetStreamContainers());
        outline.DashArray = dash_size;
        outline.StartMarkerId = sidm;
        outline.EndMarkerId = eidm;

        dispatcher.Document.OutLines.Add(id, outline);
    }
}
