/*
 * Reads and writes a text style's line width and point list. The point list is preceded by its
 * count and stored in one of three encodings. Read and Write pick the encoding from the same two
 * flags, checking IsEnabled first and then IsHidden, and falling back to PointFIO. The flags are
 * not stored in this payload, so the entity passed to Read must already carry the flags it had
 * when it was written.
 */
using System.IO;

/// <summary>
/// Reads and writes a line width followed by a point list in one of three point encodings.
/// </summary>
internal sealed class FloatPayloadSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
    {
        // Settings are built from the incoming entity, which is where the flags tested below come
        // from.
        var settings = new TextStyleSettings(entity);
        settings.SetLineWidth(reader.ReadSingle());
        int count = reader.ReadInt32();
        // When both flags are set, IsEnabled wins, just as in Write.
        if (settings.GetIsEnabled())
        {
            settings.SetPoints(PointCodec.ReadPoints(count, reader));
        }
        else if (settings.GetIsHidden())
        {
            settings.SetPoints(PointFStreams.ReadPoints(count, reader));
        }
        else
        {
            settings.SetPoints(PointFIO.ReadPointFArray(count, reader));
        }

        entity = settings;
        return true;
    }

    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 holder)
    {
        var settings = entity as TextStyleSettings;
        writer.Write(settings.GetLineWidth());
        // The count always goes before the points, whichever encoding follows.
        writer.Write(settings.GetPoints().Length);
        if (settings.GetIsEnabled())
        {
            PointCodec.WritePoints(settings.GetPoints(), writer);
            return;
        }

        if (settings.GetIsHidden())
        {
            PointFStreams.WritePoints(settings.GetPoints(), writer);
            return;
        }

        PointFIO.WritePointFArray(settings.GetPoints(), writer);
    }
}
