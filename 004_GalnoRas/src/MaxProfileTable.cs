/// <summary>
/// Holds a table of glyph and instruction limits read from a BinaryStreamReader2 and written back
/// by WriteBody in the same field order. Version selects the layout: 20480 keeps only Version and
/// NumGlyphs, 65536 adds thirteen limit fields, and the constructor rejects any other value. The
/// fields are internal, so other code can change them between loading and writing.
/// </summary>
internal sealed class MaxProfileTable : BufferedWriterBase
{
    internal uint Version;
    internal ushort NumGlyphs;
    internal ushort MaxPoints;
    internal ushort MaxContours;
    internal ushort MaxCompositePoints;
    internal ushort MaxCompositeContours;
    internal ushort MaxZones;
    internal ushort MaxTwilightPoints;
    internal ushort MaxStorage;
    internal ushort MaxFunctionDefs;
    internal ushort MaxInstructionDefs;
    internal ushort MaxStackElements;
    internal ushort MaxSizeOfInstructions;
    internal ushort MaxComponentElements;
    internal ushort MaxComponentDepth;

    internal MaxProfileTable(BinaryStreamReader2 reader)
    {
        this.Version = reader.ReadUInt32Reversed();
        this.NumGlyphs = reader.ReadUInt16Reversed();
        // In the short form the thirteen limit fields are left at zero.
        if (Version == 20480u)
        {
            return;
        }
        // When this throws, six bytes (Version and NumGlyphs) have already been consumed from the
        // reader.
        if (Version != 65536u)
        {
            throw new System.NotSupportedException("Unsupported maximum profile version.");
        }
        this.MaxPoints = reader.ReadUInt16Reversed();
        this.MaxContours = reader.ReadUInt16Reversed();
        this.MaxCompositePoints = reader.ReadUInt16Reversed();
        this.MaxCompositeContours = reader.ReadUInt16Reversed();
        this.MaxZones = reader.ReadUInt16Reversed();
        this.MaxTwilightPoints = reader.ReadUInt16Reversed();
        this.MaxStorage = reader.ReadUInt16Reversed();
        this.MaxFunctionDefs = reader.ReadUInt16Reversed();
        this.MaxInstructionDefs = reader.ReadUInt16Reversed();
        this.MaxStackElements = reader.ReadUInt16Reversed();
        this.MaxSizeOfInstructions = reader.ReadUInt16Reversed();
        this.MaxComponentElements = reader.ReadUInt16Reversed();
        this.MaxComponentDepth = reader.ReadUInt16Reversed();
    }

    /// <summary>
    /// Checks only for 20480: any other Version, including ones the constructor would reject,
    /// writes all thirteen limit fields, each widened from ushort to int.
    /// </summary>
    internal override void WriteBody(BigEndianWriter writer)
    {
        writer.cfwh(this.Version);
        writer.cfwi((int)this.NumGlyphs);
        if (this.Version == 20480u)
        {
            return;
        }
        writer.cfwi((int)this.MaxPoints);
        writer.cfwi((int)this.MaxContours);
        writer.cfwi((int)this.MaxCompositePoints);
        writer.cfwi((int)this.MaxCompositeContours);
        writer.cfwi((int)this.MaxZones);
        writer.cfwi((int)this.MaxTwilightPoints);
        writer.cfwi((int)this.MaxStorage);
        writer.cfwi((int)this.MaxFunctionDefs);
        writer.cfwi((int)this.MaxInstructionDefs);
        writer.cfwi((int)this.MaxStackElements);
        writer.cfwi((int)this.MaxSizeOfInstructions);
        writer.cfwi((int)this.MaxComponentElements);
        writer.cfwi((int)this.MaxComponentDepth);
    }
}
