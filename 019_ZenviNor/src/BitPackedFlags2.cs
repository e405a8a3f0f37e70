/*
 * Packs a 6-bit code (bits 0–5), a one-bit flag (bit 6) and a 25-bit count (bits 7–31) into one
 * uint. Each setter masks its input and leaves the other fields intact.
 */
using System.IO;

internal struct BitPackedFlags2
{
    private uint bits;

    public uint GetCode()
    {
        return this.bits & 0x3Fu;
    }

    public void SetCode(uint code)
    {
        // -64 clears bits 0–5, so a code of 70 is stored as 70 & 63 = 6.
        this.bits = (uint)((int)this.bits & -64) | (code & 0x3Fu);
    }

    public uint GetFlag()
    {
        return (this.bits & 0x40) >> 6;
    }

    public void SetFlag(uint flag)
    {
        this.bits = (uint)((int)this.bits & -65) | ((flag << 6) & 0x40u);
    }

    public uint GetCount()
    {
        return (this.bits & 0xFFFFFF80u) >> 7;
    }

    public void SetCount(uint count)
    {
        this.bits = (uint)((int)this.bits & 0x7F) | ((count << 7) & 0xFFFFFF80u);
    }

    public BitPackedFlags2 ReadFrom(BinaryReader reader)
    {
        this.bits = reader.ReadUInt32();
        return this;
    }
}
