/*
 * Reads and writes the bounds of a FlaggedBounds entity, using one of two rectangle encodings
 * chosen by the entity's IsEnabled flag. Read wraps the incoming entity, replaces it through the
 * ref parameter and always returns true.
 */
using System.IO;

internal sealed class ConditionalPayloadSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
    {
        var result = new FlaggedBounds(entity);
        if (result.IsEnabled())
            result.SetBounds(RectangleIO2.ReadRectangle(reader));
        else
            result.SetBounds(RectangleFSerializer.ReadRectangleF(reader));
        entity = result;
        return true;
    }

    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
    {
        var item = entity as FlaggedBounds;
        if (item.IsEnabled())
            RectangleIO2.WriteRectangle(item.GetBounds(), writer);
        else
            RectangleFSerializer.WriteRectangleF(item.GetBounds(), writer);
    }
}
