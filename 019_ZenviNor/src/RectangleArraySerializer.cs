/// <summary>
/// Reads and writes the rectangle array of a RectangleHeader in one of two fixed layouts chosen by
/// the header flag; the count is not stored here but taken from the header's value bits.
/// </summary>
internal sealed class RectangleArraySerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags value, System.IO.BinaryReader reader, DecoderTables3 tables) {
        RectangleHeader header = new RectangleHeader(value);
        ZenviNor.Rectangle[] rectangles = new ZenviNor.Rectangle[((int)(header.GetValueBits()))];
        // With the flag set, each field is one unsigned byte, 4 bytes per rectangle; otherwise
        // there are four Int16 fields, 8 bytes each. Three rectangles take 12 or 24 bytes.
        if (header.IsFlagSet()) {
            for (int i = 0; i < rectangles.Length; i++) {
                rectangles[i].X = reader.ReadByte();
                rectangles[i].Y = reader.ReadByte();
                rectangles[i].Width = reader.ReadByte();
                rectangles[i].Height = reader.ReadByte();
            }
        }
        else {
            for (int i = 0; i < rectangles.Length; i++) {
                rectangles[i].X = reader.ReadInt16();
                rectangles[i].Y = reader.ReadInt16();
                rectangles[i].Width = reader.ReadInt16();
                rectangles[i].Height = reader.ReadInt16();
            }
        }
        header.SetRectangles(rectangles);
        // The caller's value is replaced by the filled header through the ref parameter.
        value = header;
        return true;
    }
    
    public override void Write(CadEntityFlags value, System.IO.BinaryWriter writer, ResourceHolder7 resources) {
        RectangleHeader header = value as RectangleHeader;
        ZenviNor.Rectangle[] rectangles = (value as RectangleHeader).GetRectangles();
        // Uses the same flag as Read; in the byte layout each field is cast to byte, so values
        // outside 0 to 255 keep only their low 8 bits.
        if (header.IsFlagSet()) {
            for (int i = 0; i < rectangles.Length; i++) {
                writer.Write(((byte)(rectangles[i].X)));
                writer.Write(((byte)(rectangles[i].Y)));
                writer.Write(((byte)(rectangles[i].Width)));
                writer.Write(((byte)(rectangles[i].Height)));
            }
        }
        else {
            for (int i = 0; i < rectangles.Length; i++) {
                writer.Write(((short)(rectangles[i].X)));
                writer.Write(((short)(rectangles[i].Y)));
                writer.Write(((short)(rectangles[i].Width)));
                writer.Write(((short)(rectangles[i].Height)));
            }
        }
    }
}
