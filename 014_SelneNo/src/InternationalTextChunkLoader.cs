/*
 * Loads a PNG iTXt chunk by reading all of it. When the first 17 bytes decode to one expected
 * keyword, it returns a HeaderBlock with the flag and version bytes and the remaining bytes as
 * payload. Otherwise, including chunks too short for that layout, it returns an empty
 * NameValueRecord.
 */
using System.IO;
using System.Text;

internal sealed class InternationalTextChunkLoader : PngChunkReader
{
    public override ChunkType GetChunkType()
    {
        return ChunkType.iTXt;
    }

    protected override SerializableBlock LoadImageBody(PngStream strm, int length)
    {
        byte[] record = new byte[length];
        strm.Read(record, 0, record.Length); // read whole chunk

        // 22 bytes is the 17-byte keyword plus the five single-byte fields read below.
        if (record.Length < 17 + 5)
        {
            return new NameValueRecord(); // return empty
        }

        // decoding phase
        MemoryStream ms = new MemoryStream(record);
        try
        {
            string keyword = Encoding.UTF8.GetString(record, 0, 17);
            ms.Position = 17;
            if (keyword == StringDecoder.DecodeString(312968789))
            {
                HeaderBlock data = new HeaderBlock();
                // One zero separator, flags, version, then two zero bytes; the two zeros fit an
                // empty language tag and an empty translated keyword in the iTXt layout.
                ms.ReadByte(); // skip 00 char
                data.SetFlags((byte)(ms.ReadByte()));
                data.SetVersion((byte)(ms.ReadByte()));
                ms.ReadByte(); // skip 00 char
                ms.ReadByte(); // skip 00 char
                // A 100-byte chunk leaves 100 - 22 = 78 payload bytes.
                int bytesRead = record.Length - 17 - 5;
                data.SetPayload(StreamHelpers2.ReadBytes(ms, bytesRead));
                return data;
            }
            else
            {
                return new NameValueRecord(); // return empty
            }
        }
        finally
        {
            ms.Dispose();
        }
    }
}
