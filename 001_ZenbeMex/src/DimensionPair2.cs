/// <summary>
/// Width and height read from and written to a binary stream as two consecutive unsigned 16-bit
/// values, width first.
/// </summary>
internal sealed class DimensionPair2 : IBinarySerializable
{
    internal int width;
    internal int height;
    
    internal DimensionPair2()
    {
    }

    internal DimensionPair2(System.IO.BinaryReader reader)
    {
        this.width = reader.ReadUInt16();
        this.height = reader.ReadUInt16();
    }

    void IBinarySerializable.WriteTo(System.IO.BinaryWriter writer)
    {
        // The ushort cast keeps only the low 16 bits, so a width of 70000 is written as 4464.
        writer.Write((ushort)this.width);
        writer.Write((ushort)this.height);
    }
}
