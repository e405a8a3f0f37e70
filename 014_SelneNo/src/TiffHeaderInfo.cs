/*
 * Handles the 16-byte BigTIFF header: a two-byte byte order mark, version 43, offset size 8, a
 * reserved zero and an 8-byte offset of the first IFD. The instance method serializes these
 * fields; IsValidTiffHeader checks them. ReadTiffHeader reads the byte order and offset. Both
 * static methods seek to the start of the stream first.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class TiffHeaderInfo : TiffHeader
{
    public override byte[] __n04bcaf17f26f5f447c5e56b7()
    {
        byte[] result = default;

        using (var ms = new MemoryStream(16))
        {
            ms.Write(BitConverter.GetBytes((short)(ushort)GetByteOrder()), 0, 2);
            ms.Write(BitConverter.GetBytes((short)43), 0, 2);
            ms.Write(BitConverter.GetBytes((short)8), 0, 2);
            ms.Write(BitConverter.GetBytes((short)0), 0, 2);
            ms.Write(BitConverter.GetBytes(GetIfdOffset()), 0, 8);
            byte[] bytes = ms.ToArray();

            result = bytes;
        }

        return result;
    }

    /// <summary>
    /// Returns true only for a LittleEndian or BigEndian mark with version 43, offset size 8 and
    /// reserved 0, each decoded in the order the mark names. The stream is left after the bytes
    /// read.
    /// </summary>
    public static bool IsValidTiffHeader(StreamContainer streamContainer)
    {
        ushort type = default;

        if (streamContainer.Position != 0)
        {
            streamContainer.Position = 0;
        }

        var buffer = new byte[16];
        TiffByteOrder byteOrder;
        bool isLittleEndian;
        streamContainer.Read(buffer, 0, 16);
        byteOrder = (TiffByteOrder)(ushort)BitConverter.ToInt16(buffer, 0);
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        type = isLittleEndian ? BitConverter.ToUInt16(buffer, 2) : ByteOrderConverter.ReadUInt16BigEndian(buffer, 2);
        ushort offsetSize = isLittleEndian ? BitConverter.ToUInt16(buffer, 4) : ByteOrderConverter.ReadUInt16BigEndian(buffer, 4);
        ushort reserved = isLittleEndian ? BitConverter.ToUInt16(buffer, 6) : ByteOrderConverter.ReadUInt16BigEndian(buffer, 6);
        if (byteOrder == TiffByteOrder.LittleEndian || byteOrder == TiffByteOrder.BigEndian)
        {
            if (type == 43 && offsetSize == 8)
            {
                return reserved == 0;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks nothing; the offset at byte 8 is decoded little endian for the LittleEndian mark and
    /// big endian for any other mark.
    /// </summary>
    public static TiffHeader ReadTiffHeader(StreamContainer streamContainer)
    {
        if (streamContainer.Position != 0)
        {
            streamContainer.SeekBegin();
        }

        var buffer = new byte[16];
        streamContainer.Read(buffer);
        TiffByteOrder byteOrder = (TiffByteOrder)(ushort)BitConverter.ToInt16(buffer, 0);
        var result = new TiffHeader();
        result.SetByteOrder(byteOrder);

        var offsetToFirstIfd = byteOrder == TiffByteOrder.LittleEndian ? BitConverter.ToUInt64(buffer, 8) : ByteOrderConverter.ReadUInt64BigEndian(buffer, 8);

        result.SetIfdOffset(offsetToFirstIfd);
        return result;
    }
}
