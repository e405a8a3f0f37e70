/*
 * Reads a packed 32-bit word, a size and a scale. The word holds bits 0 to 15 as the low word,
 * bits 16 to 17 as mode, bits 18 to 21 as style and bits 22 to 31 as extra.
 */
using System.IO;

internal struct PackedHeader7
{
    private uint packed;
    public uint Size;
    public double Scale;

    public uint GetLowWord()
    {
        return packed & 0xFFFFu;
    }

    public void SetLowWord(uint value)
    {
        packed = (packed & 0xFFFF0000u) | (value & 0xFFFFu);
    }

    public uint GetModeBits()
    {
        return (packed & 0x30000u) >> 16;
    }

    public void SetModeBits(uint value)
    {
        // Values wider than the field are truncated. For example, SetModeBits(5) stores 5<<16
        // masked to 0x10000, so the mode reads back as 1.
        packed = (packed & 0xFFFCFFFFu) | ((value << 16) & 0x30000u);
    }

    public uint GetStyleBits()
    {
        return (packed & 0x3C0000u) >> 18;
    }

    public void SetStyleBits(uint value)
    {
        packed = (packed & 0xFFC3FFFFu) | ((value << 18) & 0x3C0000u);
    }

    public uint GetExtraBits()
    {
        return (packed & 0xFFC00000u) >> 22;
    }

    public void SetExtraBits(uint value)
    {
        packed = (packed & 0x3FFFFFu) | ((value << 22) & 0xFFC00000u);
    }

    public PackedHeader7 Read(BinaryReader reader)
    {
        packed = reader.ReadUInt32();
        Size = reader.ReadUInt32();
        Scale = reader.ReadDouble();
        return this;
    }
}
