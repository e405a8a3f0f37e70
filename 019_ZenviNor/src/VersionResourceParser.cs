/*
 * Decodes a blob of at least 10 bytes, reading big-endian fields. The major version is at offset
 * 0, the one-byte minor version at 2, the data length at 4 and the flags at 8. Byte 3 is skipped,
 * and shorter blobs throw.
 */
using System.Text;

[StringValue]
internal sealed class VersionResourceParser : IBlobDecoder
{
    public int GetVersion() { return 0x2710; }
    public BinaryRecord Decode(byte[] data) { RecordHeader17 header = new RecordHeader17(); if (data.Length < 0xa) throw new PsdErrorWrapper(ResourceStrings2.GetString(-923773967), header); header.SetMajorVersion(BigEndianConverter.ReadInt16BigEndian(data, 0)); header.SetMinorVersion(data[2]); header.SetDataLength(BigEndianConverter.ReadInt32BigEndian(data, 4)); header.SetFlags(BigEndianConverter.ReadInt16BigEndian(data, 8)); return header; }
}
