/*
 * Reads a fixed layout from a BinaryReader: a ParagraphFormatData, three byte-sized flags, one
 * byte that is skipped, and a 32-byte key block, with the fields left public for callers.
 */
using System.IO;

internal sealed class ProtectionRecord
{
    internal ProtectionRecord(BinaryReader reader)
    {
        Descriptor = new ParagraphFormatData(reader);
        // Any nonzero byte counts as true, not only 1.
        IsEncrypted = reader.ReadByte() != 0;
        IsCompressed = reader.ReadByte() != 0;
        IsSigned = reader.ReadByte() != 0;
        reader.ReadByte();               // padding

        // BinaryReader.ReadBytes returns fewer than 32 bytes without throwing when the stream ends
        // early, so KeyData can be shorter than 32.
        KeyData = reader.ReadBytes(32);
    }

    internal ParagraphFormatData Descriptor;
    internal bool IsEncrypted;
    internal bool IsCompressed;
    internal bool IsSigned;
    internal byte[] KeyData;
}
