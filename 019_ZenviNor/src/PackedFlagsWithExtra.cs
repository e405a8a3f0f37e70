/// <summary>
/// Like PackedFlagsField, splits a 32-bit word into a bit-0 flag and a value in bits 1–31. Read
/// also takes the next 32-bit word into extraValue and returns the filled copy.
/// </summary>
struct PackedFlagsWithExtra
{
    public uint GetBit0()
    {
        return bits & 1;
    }

    public void SetBit0(uint n)
    {
        bits = (bits & ~((uint)1)) | (n & 1);
    }

    public uint GetValueBits()
    {
        return (bits & ~((uint)1)) >> 1;
    }

    public void SetValueBits(uint n)
    {
        bits = (bits & 1) | ((n << 1) & ~((uint)1));
    }

    public PackedFlagsWithExtra Read(System.IO.BinaryReader reader)
    {
        bits = reader.ReadUInt32();
        extraValue = reader.ReadUInt32();
        return this;
    }

    private uint bits;
    public uint extraValue;
}
