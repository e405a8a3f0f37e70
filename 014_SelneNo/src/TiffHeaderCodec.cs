/// <summary>
/// Writes and reads the 16-byte BigTIFF header: a 2-byte byte order mark, version 43, offset size
/// 8, a reserved zero and the 8-byte offset of the first IFD. IsTiffHeader rewinds the stream and
/// checks those fields in the byte order the mark names. ReadHeader also rewinds but keeps only the
/// byte order and the first IFD offset, so validation is left to IsTiffHeader.
/// </summary>
internal sealed class TiffHeaderCodec : TiffHeader2
{
    /// <summary>
    /// Fields go through BitConverter.GetBytes, so they come out in the host's byte order; the
    /// initial capacity of 16 matches the header size.
    /// </summary>
    public override byte[] ToBytes()
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(16))
        {
            stream.Write(System.BitConverter.GetBytes((short)(ushort)GetByteOrder()), 0, 2);
            stream.Write(System.BitConverter.GetBytes((short)43), 0, 2);
            stream.Write(System.BitConverter.GetBytes((short)8), 0, 2);
            stream.Write(System.BitConverter.GetBytes((short)0), 0, 2);
            stream.Write(System.BitConverter.GetBytes(GetFirstIfdOffset()), 0, 8);
            return stream.ToArray();
        }
    }

    public static bool IsTiffHeader(SelneNo.StreamContainer container)
    {
        // The header is always read from offset 0, wherever the caller left the stream.
        if (container.Position != 0L)
        {
            container.Position = 0L;
        }
        byte[] header = new byte[16];
        container.Read(header, 0, 16);
        SelneNo.FileFormats.Tiff.Enums.TiffByteOrder byteOrder = (SelneNo.FileFormats.Tiff.Enums.TiffByteOrder)(ushort)System.BitConverter.ToInt16(header, 0);
        bool littleEndian = byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        ushort version = littleEndian ? System.BitConverter.ToUInt16(header, 2) : BigEndianConverter.ReadBigEndianUInt16(header, 2);
        ushort offsetSize = littleEndian ? System.BitConverter.ToUInt16(header, 4) : BigEndianConverter.ReadBigEndianUInt16(header, 4);
        ushort reserved = littleEndian ? System.BitConverter.ToUInt16(header, 6) : BigEndianConverter.ReadBigEndianUInt16(header, 6);
        // Any other mark fails, even though the fields above were already parsed as big-endian.
        if (byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian || byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.BigEndian)
        {
            if (version == 43 && offsetSize == 8)
            {
                return reserved == 0;
            }
        }
        return false;
    }

    public static TiffHeader2 ReadHeader(SelneNo.StreamContainer container)
    {
        if (container.Position != 0L)
        {
            container.SeekBegin();
        }
        byte[] header = new byte[16];
        container.Read(header);
        SelneNo.FileFormats.Tiff.Enums.TiffByteOrder byteOrder = (SelneNo.FileFormats.Tiff.Enums.TiffByteOrder)(ushort)System.BitConverter.ToInt16(header, 0);
        TiffHeader2 result = new TiffHeader2();
        result.SetByteOrder(byteOrder);
        // Only LittleEndian reads the offset with BitConverter, and every other mark, including an
        // unknown value, is read big-endian. The result is a plain TiffHeader2.
        result.SetFirstIfdOffset(byteOrder == SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian ? System.BitConverter.ToUInt64(header, 8) : BigEndianConverter.ReadBigEndianUInt64(header, 8));
        return result;
    }
}
