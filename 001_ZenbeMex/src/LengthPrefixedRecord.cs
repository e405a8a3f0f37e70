using System;

/// <summary>
/// A record of two header bytes followed by a payload, padded to a block size.
/// </summary>
internal sealed class LengthPrefixedRecord
{
    internal byte flags;
    internal byte kind;
    internal byte[] payload;

    /// <summary>
    /// Reads two header bytes and payloadSize bytes, then skips to the block end. Example: payload
    /// 3 in block 8 gives a record of 5, so 3 bytes are skipped. Throws when the block is smaller
    /// than the record.
    /// </summary>
    internal static LengthPrefixedRecord Read(BinaryInput reader, int payloadSize, int blockSize)
    {
        if (blockSize < GetRecordSize(payloadSize))
            throw new InvalidOperationException(StringTable.cgza(1247144216));

        LengthPrefixedRecord result = new LengthPrefixedRecord();
        result.flags = reader.emri();
        result.kind = reader.emri();
        result.payload = reader.emra(payloadSize);

        reader.fkqg.Position += blockSize - GetRecordSize(payloadSize); // Add padding.

        return result;
    }

    internal void WritePadded(ByteWriter writer, int blockSize)
    {
        if (blockSize < GetRecordSize(payload.Length))
            throw new InvalidOperationException(StringTable.cgza(1247144216));

        WriteHeader(writer);
        writer.aonn(payload); // Nested records
        // Padding only moves the position; no bytes are written for it.
        writer.aonn().Position += blockSize - GetCurrentRecordSize(); // Add padding.
    }

    internal void WriteHeader(ByteWriter writer)
    {
        writer.aonn(flags);
        writer.aonn(kind);
    }

    /// <summary>
    /// Calculates size of the record. For example if need 3 bytes for data method always returns 5.
    /// </summary>
    internal static int GetRecordSize(int nestedBlockSize)
    {
        // The two extra bytes are flags and kind.
        return nestedBlockSize + 2; // size of cb flags. 
    }

    /// <summary>
    /// Calculates size of the record based on current data.
    /// </summary>
    int GetCurrentRecordSize()
    {
        return GetRecordSize(payload.Length);
    }
}
