/*
 * Holds two bytes that Read takes from a BinaryStreamReader2 and Write emits to a BigEndianWriter
 * in the same order, First then Second.
 */
using System.Linq;
using System.Security.Cryptography;

internal sealed class BytePairRecord
{
    public byte First;
    public byte Second;
    public static BytePairRecord Read(BinaryStreamReader2 reader)
    {
        BytePairRecord record = new BytePairRecord();
        record.First = reader.ReadUInt8();
        record.Second = reader.ReadUInt8();
        return record;
    }
    public void Write(BigEndianWriter writer)
    {
        writer.WriteUInt8(this.First);
        writer.WriteUInt8(this.Second);
    }
}
