using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

internal static class EmfRecordHeaderIO
{
    /// <summary>
    /// Reads the data from stream
    /// </summary>
    /// <param name="this">The this.</param>
    /// <param name="reader">The reader.</param>
    public static void ReadRecordHeader(EmfRecord @this, BinaryReader reader)
    {
        // The record header is the type followed by the size, each a 32-bit integer in the byte
        // order of BinaryReader.
        @this.Type = (EmfRecordType)reader.ReadInt32();
        @this.Size = reader.ReadInt32();
    }

    /// <summary>
    /// Writes the data to stream
    /// </summary>
    /// <param name="this">The this.</param>
    /// <param name="writer">The writer.</param>
    public static void WriteRecordHeader(BinaryWriter writer, EmfRecord @this)
    {
        // The write order must match ReadRecordHeader: type first, then size.
        writer.Write((int)@this.Type);
        writer.Write(@this.Size);
    }
}
