/*
 * Recognises an 8-byte header made of two big-endian tags. Once it matches, reads a big-endian
 * length and returns that many bytes as a data block, zero-padded to a multiple of 4.
 */
using System;

[Tag]
internal sealed class SignatureMatcher : IStreamProbe
{
    public bool IsValidHeader(SelneNo.StreamContainer s, int length)
    {
        bool result = false;
        byte[] tempBytes = new byte[8];
        // A stream that yields fewer than 8 bytes is rejected without comparing anything.
        if (s.Read(tempBytes) == 8)
        {
            int sign = 943868237; //'8BIM'
            int key = 1819635305; //'luni'
            int signature = ByteOrderConverter.ReadInt32BigEndian(tempBytes, 0);
            int type = ByteOrderConverter.ReadInt32BigEndian(tempBytes, 4);
            result = ((sign == signature) && (key == type));
        }

        return result;
    }

    public ResourceBase ReadHeader(SelneNo.StreamContainer s, int length)
    {
        // Reading restarts just past the two tag words.
        s.Seek(8, SelneNo.SeekOrigin.Begin);

        byte[] buffer = PsdIoHelpers.ReadBytes(s, 4);
        var lengthNumber = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
        // A negative length, or one larger than the bytes left in the stream, throws
        // InvalidDataException before any allocation.
        if (lengthNumber < 0 || lengthNumber > s.Length - s.Position)
        {
            throw new System.IO.InvalidDataException("Invalid resource data length.");
        }

        buffer = PsdIoHelpers.ReadBytes(s, lengthNumber);
        // The data is padded with zeros up to the next multiple of 4, so a length of 5 gives an
        // 8-byte buffer.
        if (lengthNumber%4 != 0)
        {
            var buffer2 = new byte[lengthNumber + (4 - (lengthNumber%4))];
            Array.Copy(buffer, 0, buffer2, 0, lengthNumber);
            buffer = buffer2;
        }

        var dataBlock = new DataBlock();
        dataBlock.SetData(buffer);
        return dataBlock;
    }
}
