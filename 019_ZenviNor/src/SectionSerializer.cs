using System.IO;

/// <summary>
/// Reads and writes a mesh section: its source kind followed by an index list.
/// </summary>
internal sealed class SectionSerializer
{
    /// <summary>
    /// The layout is an Int32 source kind, then an Int32 count, then that many indices. The order
    /// must match WriteSection.
    /// </summary>
    public static MeshData ReadSection(BinaryReader reader)
    {
        var section = new MeshData();
        section.SetSource((MeshSource)reader.ReadInt32());
        int count = reader.ReadInt32();
        section.SetIndices(Int32Serializer.ReadIntArray(count, reader));
        return section;
    }

    public static void WriteSection(MeshData section, BinaryWriter writer)
    {
        writer.Write((int)section.GetSource());
        // CopyIndices is called twice, so the count written and the array written come from
        // separate copies.
        writer.Write(section.CopyIndices().Length);
        Int32Serializer.WriteIntArray(section.CopyIndices(), writer);
    }
}
