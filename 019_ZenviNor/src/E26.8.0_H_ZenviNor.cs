/// <summary>
/// Reads and writes a raster block that is prefixed by its length. The writer emits the owner's
/// data length as an Int32 before the block, and the reader passes that Int32 to the block reader.
/// Both sides call the block serializer with the flag set to true.
/// </summary>
internal static class CadDataSerializer {
    public static OwnerHolder5 ReadDataBlock(System.IO.BinaryReader reader) {
        OwnerHolder5 holder = new OwnerHolder5();
        int length = reader.ReadInt32();
        holder.SetOwner(RasterBlockSerializer.ReadBlock(reader, true, length));
        return holder;
    }
    public static void WriteDataBlock(OwnerHolder5 holder, System.IO.BinaryWriter writer) {
        writer.Write(holder.GetOwner().GetData().Length);
        RasterBlockSerializer.WriteBlock(holder.GetOwner(), writer, true);
    }
}
internal sealed class IntTripleReader {
    public static Triplet ReadIntTriple(System.IO.BinaryReader reader) {
        Triplet triplet = new Triplet();
        triplet.SetFirst(reader.ReadInt32());
        triplet.SetSecond(reader.ReadInt32());
        triplet.SetThird(reader.ReadInt32());
        return triplet;
    }
}
