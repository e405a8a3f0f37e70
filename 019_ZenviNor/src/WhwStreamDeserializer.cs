using System.IO;

/// <summary>
/// Reads fill style entries.
/// </summary>
internal sealed class WhwStreamDeserializer : EntryReaderBase
{
    /// <summary>
    /// Reads a fill style entry.
    /// </summary>
    /// <param name="reader">The reader<see cref="BinaryReader"/>.</param>
    /// <returns>The <see cref="RecordBase7"/>.</returns>
    internal override RecordBase7 ReadEntry(System.IO.BinaryReader reader)
    {
        FillStyle5 fill = new FillStyle5();

        // A full 32-bit value is read, but only its low 16 bits are kept as the brush style.
        fill.SetShape((BrushStyle)(ushort)reader.ReadUInt32());

        // The pattern is read between the two 32-bit fields, so the order of these three reads
        // follows the record layout.
        fill.SetPattern((PackedColor5)new RecordReader4().ReadEntity(reader));

        fill.SetHatchStyle((HatchStyle)reader.ReadUInt32());

        return fill;
    }
}
