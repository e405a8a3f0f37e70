/*
 * Reads a fixed 1040-byte record: two 32-bit fields, a double and 128 64-bit samples. It fills
 * this struct and returns a copy of it.
 */
using System.IO;

internal struct RasterBlock
{
    public uint Id;
    public uint Size;
    public double Scale;
    public ulong[] Samples;
    public RasterBlock Read(BinaryReader a)
    {
        Id = a.ReadUInt32();
        Size = a.ReadUInt32();
        Scale = a.ReadDouble();
        Samples = new ulong[128];
        for (int index = 0; index < 128; index++)
        {
            Samples[index] = a.ReadUInt64();
        }

        return this;
    }
}
