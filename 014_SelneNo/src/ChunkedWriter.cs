/*
 * Writes a record as a big-endian header followed by the payload from GetPayload, with subclasses
 * supplying the payload and item count. When the record fits, the header is a 32-bit size and then
 * the item count. Otherwise it is a marker of 1, the count and a long size field. With omitSize,
 * the size slot holds zero.
 */
using System.IO;

internal abstract class ChunkedWriter
{
    protected abstract int GetItemCount();

    protected abstract void SetItemCount(int count);

    protected abstract byte[] GetPayload();

    protected ChunkedWriter()
    {
    }

    public void WriteTo(Stream stream, bool omitSize)
    {
        var buffer = GetPayload();
        long maxSmallRecordSize = Defaults2.MaxUnsignedInt + 1L;
        // recordSize counts the payload plus SmallBlockSize. For example, 100 payload bytes give
        // 100 + SmallBlockSize, which uses the short header while it stays at or below
        // MaxUnsignedInt + 1.
        long recordSize = buffer.Length + Defaults2.SmallBlockSize;
        long sizeField;

        if (recordSize <= maxSmallRecordSize)
        {
            sizeField = omitSize ? 0u : (uint)recordSize;
            using (var writer = new BinaryStreamWriter2((ByteConverter)ByteConverter.GetBigEndianCodec(), stream, false))
            {
                writer.Write((uint)sizeField);
                writer.Write(GetItemCount());
            }
        }
        else
        {
            sizeField = omitSize ? 0u : (uint)recordSize;
            using (var writer = new BinaryStreamWriter2((ByteConverter)ByteConverter.GetBigEndianCodec(), stream, false))
            {
                if (omitSize)
                {
                    writer.Write((uint)sizeField);
                    writer.Write(GetItemCount());
                }
                else
                {
                    writer.Write(1U);
                    writer.Write(GetItemCount());
                    writer.Write(sizeField);
                }
            }
        }
        stream.Write(buffer, 0, buffer.Length);
    }
}
