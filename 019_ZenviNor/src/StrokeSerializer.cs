/// <summary>
/// Reads and writes a stroke record as an options int followed by the second and first counts; both
/// methods use the same order, so a written record reads back unchanged.
/// </summary>
internal static class StrokeSerializer {
    public static PairedIntHolder ReadStroke(System.IO.BinaryReader reader) {
        PairedIntHolder holder = new PairedIntHolder();

        holder.SetOptions((StrokeKind)reader.ReadInt32());
        holder.SetSecondCount(Int32Serializer.ReadInt(reader));
        holder.SetFirstCount(Int32Serializer.ReadInt(reader));

        return holder;
    }

    public static void WriteStroke(PairedIntHolder holder, System.IO.BinaryWriter writer) {
        writer.Write((int)holder.GetOptions());
        Int32Serializer.WriteInt(holder.GetSecondCount(), writer);
        Int32Serializer.WriteInt(holder.GetFirstCount(), writer);
    }
}
