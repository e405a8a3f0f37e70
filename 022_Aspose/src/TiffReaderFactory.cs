/*
 * Chooses TIFF stream writers and readers by byte order. Each of the three methods returns a
 * big-endian implementation when the order is BigEndian, and the plain TiffStreamWriter or
 * TiffStreamReader for any other value. CreateReaderFromBuffer reads count bytes of an array
 * starting at offset, instead of reading from a stream.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal static class TiffReaderFactory
{
    public static TiffStreamWriter CreateWriter(StreamContainer stream, TiffByteOrder byteOrder)
    {
        TiffStreamWriter result;
        if (byteOrder == TiffByteOrder.BigEndian)
        {
            result = new TiffStreamDataWriter(stream);
        }
        else
        {
            result = new TiffStreamWriter(stream);
        }
        return result;
    }

    public static TiffStreamReader CreateReader(StreamContainer stream, TiffByteOrder byteOrder)
    {
        TiffStreamReader result;
        if (byteOrder == TiffByteOrder.BigEndian)
        {
            result = new BigEndianReader4(stream);
        }
        else
        {
            result = new TiffStreamReader(stream);
        }
        return result;
    }

    public static TiffStreamReader CreateReaderFromBuffer(byte[] buffer, int offset, int count, TiffByteOrder byteOrder)
    {
        TiffStreamReader result;
        if ((byteOrder) == (TiffByteOrder.BigEndian))
        {
            result = new BigEndianReader4(buffer, offset, count);
        }
        else
        {
            result = new TiffStreamReader(buffer, offset, count);
        }
        return result;
    }
}
