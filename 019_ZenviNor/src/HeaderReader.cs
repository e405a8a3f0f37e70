using System.IO;

/// <summary>
/// Reads a bounds header record.
/// </summary>
internal sealed class HeaderReader
{
    /// <summary>
    /// Loads from <see cref="BinaryReader"/> source.
    /// </summary>
    /// <param name="abinaryReader">The source binary reader.</param>
    /// <returns>New instance with loaded data.</returns>
    public static BoundsRecord5 ReadHeader(BinaryReader abinaryReader)
    {
        // The fields are read in this fixed order, two Int32 sizes followed by four Int16
        // coordinates, so the record takes 16 bytes.
        BoundsRecord5 record = new BoundsRecord5();
        record.SetWidth(abinaryReader.ReadInt32());
        record.SetHeight(abinaryReader.ReadInt32());
        record.SetStartX(abinaryReader.ReadInt16());
        record.SetStartY(abinaryReader.ReadInt16());
        record.SetEndX(abinaryReader.ReadInt16());
        record.SetEndY(abinaryReader.ReadInt16());
        return record;
    }
}
