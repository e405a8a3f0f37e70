/*
 * Reads and writes a text record: id, layer, order, fill and stroke as 32-bit integers, line width
 * and opacity as floats, an optional bounds rectangle, then the label. The fill flags decide the
 * layout: unless all PresetColors bits are set the rectangle is present, and the CenterColor bit
 * selects one-byte ASCII over two-byte UTF-16 text. Read stores the result as CadObjectProperties
 * in place of the record.
 */
using System.IO;
using System.Text;

internal sealed class TextRecordSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        CadObjectProperties properties = new CadObjectProperties(record);
        properties.SetId(reader.ReadInt32());
        properties.SetLayer(reader.ReadInt32());
        properties.SetOrder(reader.ReadInt32());
        Brush8 fill = (Brush8)reader.ReadInt32();
        properties.SetFill(fill);
        properties.SetStroke((Pen2)reader.ReadInt32());
        properties.SetLineWidth(reader.ReadSingle());
        properties.SetOpacity(reader.ReadSingle());
        if ((fill & Brush8.PresetColors) != Brush8.PresetColors)
        {
            properties.SetBounds(RectangleIO.ReadRect(reader));
        }
        string text;
        if ((fill & Brush8.CenterColor) == Brush8.CenterColor)
        {
            // The order value doubles as the label's character count: order 5 reads 5 bytes as
            // ASCII, or 10 bytes as UTF-16.
            byte[] bytes = reader.ReadBytes(properties.GetOrder());
            text = Encoding.ASCII.GetString(bytes);
        }
        else
        {
            byte[] bytes = reader.ReadBytes(properties.GetOrder() << 1);
            text = Encoding.Unicode.GetString(bytes);
        }
        properties.SetLabel(text);
        record = properties;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        CadObjectProperties properties = record as CadObjectProperties;
        writer.Write(properties.GetId());
        writer.Write(properties.GetLayer());
        writer.Write(properties.GetOrder());
        writer.Write((int)properties.GetFill());
        writer.Write((int)properties.GetStroke());
        writer.Write(properties.GetLineWidth());
        writer.Write(properties.GetOpacity());
        if ((properties.GetFill() & Brush8.PresetColors) != Brush8.PresetColors)
        {
            RectangleIO.WriteRect(writer, properties.GetBounds());
        }
        byte[] array;
        if ((properties.GetFill() & Brush8.CenterColor) == Brush8.CenterColor)
        {
            array = Encoding.ASCII.GetBytes(properties.GetLabel());
        }
        else
        {
            array = Encoding.Unicode.GetBytes(properties.GetLabel());
        }
        // Writes the encoded bytes with no length prefix; Read relies on the order value written
        // earlier to know how many to take.
        writer.Write(array);
    }
}
