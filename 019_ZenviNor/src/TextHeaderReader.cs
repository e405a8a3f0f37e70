/// <summary>
/// Reads a font header into a FontDescriptor: five 16-bit values and eight single bytes, 18 bytes
/// in all, followed by a name field bounded by the record size given to the constructor.
/// </summary>
internal sealed class TextHeaderReader : EntityReader
{
    private uint recordSize;

    public TextHeaderReader(uint recordSize)
    {
        this.recordSize = recordSize;
    }

    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader reader)
    {
        long position = reader.BaseStream.Position;
        FontDescriptor descriptor = new FontDescriptor();
        descriptor.SetAscent(reader.ReadInt16());
        descriptor.SetDescent(reader.ReadInt16());
        descriptor.SetLineGap(reader.ReadInt16());
        descriptor.SetXHeight(reader.ReadInt16());
        descriptor.SetCapHeight(reader.ReadInt16());
        descriptor.SetWeightClass(reader.ReadByte());
        descriptor.SetStyleFlags(reader.ReadByte());
        descriptor.SetFamilyClass(reader.ReadByte());
        descriptor.SetCharset((FontCharset)reader.ReadByte());
        descriptor.SetGlyphTable((FontPrecision)reader.ReadByte());
        descriptor.SetNameTable((ClipPrecision)reader.ReadByte());
        descriptor.SetPostTable((RenderQuality)reader.ReadByte());
        descriptor.SetIsFixedPitch(reader.ReadByte());
        // The name field is whatever remains of recordSize, capped at 32: a size of 60 leaves 42
        // and reads 32, a size of 30 reads 12, and a size under 18 yields a negative count, which
        // ReadBytes rejects.
        int count = (int)System.Math.Min(recordSize - (reader.BaseStream.Position - position), 32L);
        descriptor.SetFontData(reader.ReadBytes(count));
        int length = 0;
        // The face name stops at the first zero byte, or takes the whole field when none is
        // present.
        while (length < descriptor.GetFontData().Length && descriptor.GetFontData()[length] != 0)
        {
            length++;
        }
        descriptor.SetFaceName(System.Text.Encoding.ASCII.GetString(descriptor.GetFontData(), 0, length));
        return descriptor;
    }
}
