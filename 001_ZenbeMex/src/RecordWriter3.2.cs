/*
 * Writes framed records into a buffered byte stream. WriteRecordCore writes one of three header
 * layouts, chosen by the text format's flag and whether a content type is given, then writes the
 * payload. It returns the stream's bytes cut to the maximum payload size. WriteRecordPadded adds
 * filler blocks so the record reaches the block count of a padded length, then resets the stream.
 * The block and header sizes fixed in the constructor drive this block arithmetic.
 */
using System;

internal sealed class RecordWriter3 : IPacketCodec
{
    protected readonly FormatProxy outputTarget;
    protected readonly IBufferedBytes recordStream;
    protected readonly int blockSize;
    protected readonly int headerSize;
    protected readonly int maxPayloadSize;

    public RecordWriter3(FormatProxy target, IBufferedBytes stream)
    {
        this.outputTarget = target;
        this.recordStream = stream;

        maxPayloadSize = ComputeMaxPayloadSize(target, stream);
        // The block size is the stream's position at construction time, taken before any record is
        // written.
        blockSize = stream.Position();

        if (ShapeTests.HasPrimaryFlag(target) && stream.Length() == 20)
        {
            headerSize = 4;
        }
        else
        {
            // Otherwise the header size is an eighth of the block size; for example, a block size
            // of 16 gives 2.
            headerSize = blockSize / 8;
        }
    }

    protected static int ComputeMaxPayloadSize(FormatProxy target, IByteBuffer buffer)
    {
        int size = buffer.Length();

        // A restricted fill format caps the size at 10 bytes; otherwise the stream length is used.
        if (target.GetFillFormat().IsRestricted())
        {
            size = Math.Min(size, 10);
        }

        return size;
    }

    public int GetPacketSize()
    {
        return maxPayloadSize;
    }

    public byte[] EncodePacket(long recordId, short recordType, byte[] data, int offset, int length)
    {
        return WriteRecordCore(recordId, recordType, null, data, offset, length);
    }

    public byte[] WriteRecordCore(long recordId, short recordType, byte[] contentType, byte[] data, int offset, int length)
    {
        byte[] headerToAdd;
        EffectFormat format = outputTarget.GetTextFormat();
        if (format.HasPrimaryFlag())
        {
            // An 11-byte header: the 8-byte record id at 0, the record type at 8 and the 16-bit
            // length at 9.
            headerToAdd = new byte[11];
            ArrayHelper.WriteInt64(recordId, headerToAdd, 0);
            ArrayHelper.WriteValue(recordType, headerToAdd, 8);
            ArrayHelper.WriteInt16(length, headerToAdd, 9);

            recordStream.Write(headerToAdd, 0, headerToAdd.Length);
        }
        else if (!ByteArrayHelper.IsNullOrEmpty(contentType))
        {
            int contentTypeLength = contentType.Length;

            // The header with a content type holds -1 at 0, a marker of 25 at 8 and again at 10,
            // the content type length at 9, the format at 11 and the record id at 13. The content
            // type starts at 21, with the 16-bit length right after it, for a total of 23 plus the
            // content type length.
            headerToAdd = new byte[23 + contentTypeLength];
            ArrayHelper.WriteInt64(-1L, headerToAdd, 0);
            ArrayHelper.WriteValue((short)25, headerToAdd, 8);
            ArrayHelper.WriteValue(contentTypeLength, headerToAdd, 9);
            ArrayHelper.WriteValue((short)25, headerToAdd, 10);
            ArrayHelper.WriteValue(format, headerToAdd, 11);
            ArrayHelper.WriteInt64(recordId, headerToAdd, 13);

            // Write content type.
            Array.Copy(contentType, 0, headerToAdd, 21, contentTypeLength);
            ArrayHelper.WriteInt16(length, headerToAdd, 21 + contentTypeLength);
            recordStream.Write(headerToAdd, 0, headerToAdd.Length);
        }
        else
        {
            // A 13-byte header: the record id at 0, the record type at 8, the format at 9 and the
            // 16-bit length at 11.
            headerToAdd = new byte[13];
            ArrayHelper.WriteInt64(recordId, headerToAdd, 0);
            ArrayHelper.WriteValue(recordType, headerToAdd, 8);

            ArrayHelper.WriteValue(format, headerToAdd, 9);

            ArrayHelper.WriteInt16(length, headerToAdd, 11);
            recordStream.Write(headerToAdd, 0, headerToAdd.Length);
        }

        recordStream.Write(data, offset, length);

        return TrimToMaxPayload(recordStream.ReadAll());
    }

    public byte[] EncodePacketWithHeader(long recordId, short recordType, byte[] data, int offset, int length, int paddedLength, byte[] filler)
    {
        return WriteRecordPadded(recordId, recordType, null, data, offset, length, paddedLength, filler);
    }

    public byte[] WriteRecordPadded(long recordId, short recordType, byte[] contentType, byte[] data, int offset, int length, int paddedLength, byte[] filler)
    {
        byte[] result = WriteRecordCore(recordId, recordType, contentType, data, offset, length);
        int encodedLength = GetEncodedLength(contentType);

        // Writing padding data
        int totalPaddingLen = ComputeBlockCount(encodedLength + paddedLength) - ComputeBlockCount(encodedLength + length);

        // Testing the decremented value runs the loop exactly totalPaddingLen times, so a zero or
        // negative count writes no block.
        while ((totalPaddingLen -= 1) >= 0)
        {
            recordStream.Write(filler, 0, blockSize);
        }

        // One more filler byte always follows the blocks, and then the stream is reset;
        // WriteRecordCore by itself calls no Reset.
        recordStream.Write(filler, 0, 1);

        recordStream.Reset();

        // The returned bytes come from WriteRecordCore and were taken before the padding was
        // written.
        return result;
    }

    protected int ComputeBlockCount(int bytes)
    {
        // Integer division rounds down, so a partial block does not count.
        return (bytes + headerSize) / blockSize;
    }

    protected int GetEncodedLength(byte[] contentType)
    {
        // Returns the header size of each layout in WriteRecordCore: 11, 23 plus the content type
        // length, or 13. The first case tests the flag on the target itself.
        if (ShapeTests.HasPrimaryFlag(outputTarget))
            return 11;

        if (!ByteArrayHelper.IsNullOrEmpty(contentType))
            return 23 + contentType.Length;

        return 13;
    }

    protected byte[] TrimToMaxPayload(byte[] data)
    {
        // Data no longer than the maximum is returned unchanged.
        if (data.Length <= maxPayloadSize)
            return data;

        return ByteArrayHelper.Truncate(data, maxPayloadSize);
    }
}
