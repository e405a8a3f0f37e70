/*
 * Reads two 32-bit ids and then three doubles, 32 bytes in all, into the struct.
 */
using System.IO;

internal struct BoundsRecord {
    public uint FirstId;
    public uint SecondId;
    public double XMin;
    public double YMin;
    public double ZMin;

    /// <summary>
    /// Fills the fields and returns a copy of the filled struct.
    /// </summary>
    public BoundsRecord Read(BinaryReader reader) {
        FirstId = reader.ReadUInt32();
        SecondId = reader.ReadUInt32();
        XMin = reader.ReadDouble();
        YMin = reader.ReadDouble();
        ZMin = reader.ReadDouble();
        return this;
    }
};
