/*
 * Holds a fixed-layout section read in stream order: a flag block, two bit-field records, two
 * little-endian UInt32 values and a trailing flag block.
 */
using System;
using System.IO;

internal struct FileSection2
{
    public BitFlags323 Flags;
    public BitFieldRecord FirstRecord;
    public BitFieldRecord SecondRecord;
    public uint FirstValue;
    public uint SecondValue;
    public PackedFlags6 TrailingFlags;

    /// <summary>
    /// Fills this instance and returns a copy, so callers can write x =
    /// default(FileSection2).ReadFrom(reader).
    /// </summary>
    public FileSection2 ReadFrom(BinaryReader binaryReader)
    {
        BitFlags323 flags = default(BitFlags323);
        Flags = flags.ReadFlags(binaryReader);
        BitFieldRecord record = default(BitFieldRecord);
        FirstRecord = record.ReadFrom(binaryReader);
        record = default(BitFieldRecord);
        SecondRecord = record.ReadFrom(binaryReader);
        FirstValue = binaryReader.ReadUInt32();
        SecondValue = binaryReader.ReadUInt32();
        PackedFlags6 @object = default(PackedFlags6);
        TrailingFlags = @object.ReadFrom(binaryReader);
        return this;
    }
}
