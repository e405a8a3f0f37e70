/*
 * Holds a non-empty byte payload and a long offset, both checked through BigEndianWriter at
 * construction, and moves the pair to and from a stream. WriteTo writes the payload and then the
 * offset, and ReadFrom reads them back in that same order. Equality and hashing cover both parts.
 */
using System;
using System.IO;

internal sealed class DataRecord
{
    private readonly byte[] payload;
    private readonly long offset;

    public DataRecord(byte[] payload, long offset)
    {
        if (payload == null)
            throw new ArgumentNullException(StringTable.GetString(1246212586));

        // Rejects an empty payload and any length or offset that BigEndianWriter refuses, so an
        // instance built by ReadFrom passes the same checks as one built directly.
        if (payload.Length < 1 || !BigEndianWriter.IsValidLength(payload.Length))
            throw new ArgumentException(StringTable.GetString(1246212583), StringTable.GetString(1246212542));

        if (!BigEndianWriter.IsValidOffset(offset))
            throw new ArgumentException(StringTable.GetString(1246212523), StringTable.GetString(1246212498));

        this.payload = payload;
        this.offset = offset;
    }

    public int GetTotalLength()
    {
        // Adds a fixed 6 to the payload length, so a 10-byte payload gives 16.
        return 6 + payload.Length;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public long GetOffset()
    {
        return offset;
    }

    public void WriteTo(Stream stream)
    {
        BigEndianWriter.WriteBytes(GetPayload(), stream);
        BigEndianWriter.WriteOffset(GetOffset(), stream);
    }

    public static DataRecord ReadFrom(Stream stream)
    {
        byte[] data = BigEndianWriter.ReadBytes(stream, 1);
        long position = BigEndianWriter.ReadOffset(stream);
        return new DataRecord(data, position);
    }

    public override bool Equals(object obj)
    {
        DataRecord other = obj as DataRecord;
        if (other == null)
            return false;

        // Payloads compare by content through ByteUtil, not by reference.
        return offset == other.offset && ByteUtil.AreEqual(payload, other.payload);
    }

    public override int GetHashCode()
    {
        return ByteUtil.ComputeHash(payload) ^ offset.GetHashCode();
    }
}
