using System;

internal sealed class CdrShapeReader : IRecordWriter<FontSettings>
{
    public void Write(NestedStreamContext reader, FontSettings font)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Only id 0x02 is handled. The UInt16 outline index is read before the float size, in stream
    /// order. Other ids leave the font unchanged.
    /// </summary>
    public void WriteWithHeader(NestedStreamContext reader, FontSettings font, byte id, int size)
    {
        if (id == 0x02)
        {
            var index = reader.GetActiveWriter().ReadUInt16();
            var source = reader.GetBuffer().GetOutline()[index];
            font.SetFontFamily(source.GetFontFamily());
            font.SetBold(source.IsBold());
            font.SetWeight(source.GetWeight());
            font.SetSize(reader.GetActiveWriter().ReadFloat());
        }
    }

    /// <summary>
    /// The tag is ignored and the font is always stored as the buffer's path.
    /// </summary>
    public void WriteWithTag(NestedStreamContext reader, FontSettings font, ushort tag)
    {
        reader.GetBuffer().SetPath(font);
    }
}
