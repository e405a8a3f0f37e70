/*
 * Holds a non-empty list of data records and, when read from a stream, a matching list of byte
 * blobs together with the byte size of the blob section. It serialises both as big-endian 16-bit
 * length-prefixed sections. Read parses such sections back into a set. The static WriteEncoded and
 * ComputeEncodedSize methods cover the section written from digests instead of stored blobs.
 * ComputeEncodedSize predicts the byte count that WriteEncoded must then produce exactly, or it
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class SecurityDeclarationSet
{
    private readonly IList<DataRecord> records;
    private readonly IList<byte[]> blobs;
    private readonly int sectionOffset;

    public SecurityDeclarationSet(IList<DataRecord> records) : this(records, null, -1)
    {
    }

    /// <summary>
    /// Three checks apply: records must be non-empty; blobs, if given, must pair one-to-one with
    /// records; and blobs and a non-negative section offset must be given together or not at all.
    /// The public constructor passes null and -1, which satisfies the last check.
    /// </summary>
    private SecurityDeclarationSet(IList<DataRecord> records, IList<byte[]> blobs, int sectionOffset)
    {
        if (records == null || records.Count < 1)
        {
            throw new ArgumentException(StringTable.GetString(1246215666), StringTable.GetString(1246215644));
        }
        if (blobs != null && records.Count != blobs.Count)
        {
            throw new ArgumentException(StringTable.GetString(1246215625), StringTable.GetString(1246215569));
        }
        if ((blobs != null) != (sectionOffset >= 0))
        {
            throw new ArgumentException(StringTable.GetString(1246215566), StringTable.GetString(1246215513));
        }
        this.records = records;
        this.blobs = blobs;
        this.sectionOffset = sectionOffset;
    }

    public IList<byte[]> GetBlobs() { return blobs; }
    public int GetSectionOffset() { return sectionOffset; }
    public IList<DataRecord> GetDeclarations() { return records; }

    /// <summary>
    /// Uses the argument's Equals, so a null record throws rather than returning -1.
    /// </summary>
    public int IndexOf(DataRecord record)
    {
        for (int i = 0, count = records.Count; i < count; i++)
        {
            if (record.Equals(records[i])) return i;
        }
        return -1;
    }

    /// <summary>
    /// The records prefix is the sum of GetTotalLength over all records, and CheckUInt16 rejects
    /// totals beyond 16 bits before anything is written. Each blob costs one length byte plus its
    /// content. For example, two 32-byte blobs give a prefix of 66. The blob section is omitted
    /// entirely when blobs is null.
    /// </summary>
    public void WriteTo(Stream output)
    {
        int recordsLength = 0;
        foreach (DataRecord record in records) { recordsLength += record.GetTotalLength(); }
        BigEndianWriter.CheckUInt16(recordsLength);
        BigEndianWriter.WriteUInt16(recordsLength, output);
        foreach (DataRecord record in records) { record.WriteTo(output); }
        if (blobs != null)
        {
            int blobsLength = 0;
            foreach (byte[] blob in blobs) { blobsLength += 1 + blob.Length; }
            BigEndianWriter.CheckUInt16(blobsLength);
            BigEndianWriter.WriteUInt16(blobsLength, output);
            foreach (byte[] blob in blobs) { BigEndianWriter.WriteBytes8(blob, output); }
        }
    }

    /// <summary>
    /// The prefix excludes its own two bytes, so n is Length minus 2. For each digest, a hash index
    /// is chosen from the digest size and a buffer is created for it. The shared stream is attached
    /// to that buffer, and the buffer's bytes are combined with the cursor at the same position
    /// into one length-prefixed entry. Digests and Cursors must therefore be parallel arrays. If
    /// the entries' total differs from n, error 80 is thrown after all output is written.
    /// </summary>
    internal static void WriteEncoded(Stream output, BodyProvider provider, IBufferedStream buffer, EncodingContext context)
    {
        IDigest2[] digests = context.Digests;
        ByteCursor[] cursors = context.Cursors;
        int n = context.Length - 2;
        BigEndianWriter.CheckUInt16(n);
        BigEndianWriter.WriteUInt16(n, output);
        int written = 0;
        for (int i = 0; i < digests.Length; i++)
        {
            IDigest2 digest = digests[i];
            ByteCursor cursor = cursors[i];
            int index = KeyDerivationFunction.GetHashId(digest.GetSize());
            IByteBuffer hash = provider.CreateBuffer(index);
            buffer.Attach(new StreamTarget(hash));
            byte[] data = hash.Read();
            byte[] bytecodes = BigEndianWriter.ComputeBinder(provider, true, index, cursor, data);
            written += 1 + bytecodes.Length;
            BigEndianWriter.WriteBytes8(bytecodes, output);
        }
        if (n != written) throw new ErrorCodeException(80);
    }

    /// <summary>
    /// For two digests whose hash length is 32, the payload is 2 × (1 + 32) = 66 and the result is
    /// 68, which includes the 2-byte prefix.
    /// </summary>
    internal static int ComputeEncodedSize(IDigest2[] digests)
    {
        int payload = 0;
        for (int i = 0; i < digests.Length; i++)
        {
            int index = KeyDerivationFunction.GetHashId(digests[i].GetSize());
            payload += 1 + KeyDerivationFunction.GetHashLength(index);
        }
        BigEndianWriter.CheckUInt16(payload);
        return 2 + payload;
    }

    /// <summary>
    /// The record section must be at least 7 bytes and the blob section at least 33 bytes. The
    /// do-while loops read at least one entry each, until their buffer is used up. The stored
    /// offset is the blob section's size including its 2-byte prefix.
    /// </summary>
    public static SecurityDeclarationSet Read(Stream input)
    {
        int recordsLength = BigEndianWriter.ReadUInt16(input);
        if (recordsLength < 7) throw new ErrorCodeException(50);
        MemoryStream recordData = new MemoryStream(BigEndianWriter.ReadFully(recordsLength, input), false);
        var records = new List<DataRecord>();
        do
        {
            DataRecord record = DataRecord.ReadFrom(recordData);
            records.Add(record);
        } while (recordData.Position < recordData.Length);

        var offsets = new List<byte[]>();
        int blobsLength = BigEndianWriter.ReadUInt16(input);
        if (blobsLength < 33) throw new ErrorCodeException(50);
        MemoryStream offsetData = new MemoryStream(BigEndianWriter.ReadFully(blobsLength, input), false);
        do
        {
            byte[] offset = BigEndianWriter.ReadBytes8(offsetData, 32);
            offsets.Add(offset);
        } while (offsetData.Position < offsetData.Length);

        return new SecurityDeclarationSet(records, offsets, 2 + blobsLength);
    }

    /// <summary>
    /// Length is the total encoded size including the 2-byte prefix, as the subtraction in
    /// WriteEncoded assumes. It is the only mutable field.
    /// </summary>
    internal sealed class EncodingContext
    {
        internal readonly IDigest2[] Digests;
        internal readonly short[] Values;
        internal readonly ByteCursor[] Cursors;
        internal int Length;

        internal EncodingContext(IDigest2[] digests, short[] values, ByteCursor[] cursors, int length)
        {
            Digests = digests;
            Values = values;
            Cursors = cursors;
            Length = length;
        }
    }

    internal sealed class ItemRecord
    {
        internal readonly int Index;
        internal readonly IDigest2 Method;
        internal readonly short[] Values;
        internal readonly ByteCursor Signature;

        internal ItemRecord(int index, IDigest2 method, short[] values, ByteCursor signature)
        {
            Index = index;
            Method = method;
            Values = values;
            Signature = signature;
        }
    }
}
