/*
 * Reads and writes one record as four 32-bit integers (header, context, text length, payload
 * length) followed by a raw byte block whose size is the sum of the two lengths. Read wraps the
 * incoming record in a TextPayloadMessage and puts it in place of the reference; Write casts the
 * record back to that type and mirrors the same order.
 */
using System.IO;

internal sealed class BlockRecordSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        TextPayloadMessage message = new TextPayloadMessage(record);
        message.SetHeader((RecordHeader20)reader.ReadInt32());
        message.SetContext((ParseContext)reader.ReadInt32());
        message.SetTextLength(reader.ReadInt32());
        message.SetPayloadLength(reader.ReadInt32());
        // For example, text length 10 and payload length 6 read 16 bytes; a sum of zero or less
        // skips the block read entirely.
        int length = message.GetTextLength() + message.GetPayloadLength();
        if (length > 0)
        {
            message.SetRawBuffer(reader.ReadBytes(length));
        }
        record = message;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        TextPayloadMessage message = record as TextPayloadMessage;
        writer.Write((int)message.GetHeader());
        writer.Write((int)message.GetContext());
        writer.Write(message.GetTextLength());
        writer.Write(message.GetPayloadLength());
        // A null or empty buffer writes nothing after the four integers, matching Read, which
        // skips the block when the lengths sum to zero.
        if (message.GetRawBuffer() != null && message.GetRawBuffer().Length != 0)
        {
            writer.Write(message.GetRawBuffer(), 0, message.GetRawBuffer().Length);
        }
    }
}
