/*
 * Holds a header whose 32-bit flags word packs a flag in bit 0, a mode in bit 1, a 4-bit kind in
 * bits 2–5 and a level in bits 6–31. Next to it sit an index, a scale and an offset. Read fills
 * all four fields in that order from the BinaryReader, which reads little-endian.
 */
using System.IO;
internal struct PackedHeader19
{
    private uint flags;
    public uint Index;
    public double Scale;
    public double Offset;
    public uint GetFlag()
    {
        return this.flags & 1u;
    }
    public void SetFlag(uint value)
    {
        // Each setter clears its own bits and ORs in the masked value, so the other fields stay
        // untouched.
        this.flags = (this.flags & 0xFFFFFFFEu) | (value & 1u);
    }
    public uint GetMode()
    {
        return (this.flags & 2u) >> 1;
    }
    public void SetMode(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFFDu) | ((value << 1) & 2u);
    }
    public uint GetKind()
    {
        return (this.flags & 60u) >> 2;
    }
    public void SetKind(uint value)
    {
        // Only the low four bits of the value survive. For example, SetKind(17) stores kind 1.
        this.flags = (this.flags & 0xFFFFFFC3u) | ((value << 2) & 60u);
    }
    public uint GetLevel()
    {
        return (this.flags & 0xFFFFFFC0u) >> 6;
    }
    public void SetLevel(uint value)
    {
        this.flags = (this.flags & 63u) | ((value << 6) & 0xFFFFFFC0u);
    }
    public PackedHeader19 Read(BinaryReader reader)
    {
        this.flags = reader.ReadUInt32();
        this.Index = reader.ReadUInt32();
        this.Scale = reader.ReadDouble();
        this.Offset = reader.ReadDouble();
        // This fills the instance it is called on and then returns a copy of it.
        return this;
    }
}
