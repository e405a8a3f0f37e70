/*
 * Models the 8-byte TIFF header: byte-order mark, magic number 42 and first IFD offset. GetBytes
 * serializes it with BitConverter. IsTiffHeader only tests a stream's first bytes. ReadHeader
 * parses them into a new instance, or returns null when the mark or magic number does not match.
 * Both readers first move the stream to position 0.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using System;
using System.IO;

internal class TiffHeader
{
    private TiffByteOrder byteOrder;
    private ulong ifdOffset;

    public TiffByteOrder GetByteOrder()
    {
        return this.byteOrder;
    }

    public void SetByteOrder(TiffByteOrder a)
    {
        this.byteOrder = a;
    }

    public ulong GetIfdOffset()
    {
        return this.ifdOffset;
    }

    public void SetIfdOffset(ulong a)
    {
        this.ifdOffset = a;
    }

    public virtual byte[] GetBytes()
    {
        byte[] bytes = null;

        using (var stream = new MemoryStream())
        {
            // BitConverter uses the host's byte order for all three fields, and the offset is cast
            // to 32 bits, dropping any higher bits.
            stream.Write(BitConverter.GetBytes((ushort)GetByteOrder()), 0, 2);
            stream.Write(BitConverter.GetBytes((ushort)42), 0, 2);
            stream.Write(BitConverter.GetBytes((uint)GetIfdOffset()), 0, 4);
            byte[] array = stream.ToArray();

            bytes = array;
        }

        return bytes;
    }

    public static bool IsTiffHeader(StreamContainer a)
    {
        bool result = false;

        if (a.Position != 0)
        {
            a.Position = 0;
        }

        byte[] tiffHeaderMark = new byte[8];
        a.Read(tiffHeaderMark, 0, 8);

        TiffByteOrder order = (TiffByteOrder)BitConverter.ToInt16(tiffHeaderMark, 0);
        // The mark itself is read in host order, then the magic number is read in the order the
        // mark declares.
        ushort magicNumber = order == TiffByteOrder.LittleEndian ? BitConverter.ToUInt16(tiffHeaderMark, 2) : ByteOrderConverter.ReadUInt16BigEndian(tiffHeaderMark, 2);
        result = ((order == TiffByteOrder.LittleEndian
                   || order == TiffByteOrder.BigEndian)
                  && magicNumber == 42);

        return result;
    }

    public TiffHeader ReadHeader(StreamContainer a)
    {
        if (a.Position != 0)
        {
            a.Position = 0;
        }

        byte[] tiffHeaderMark = new byte[8];
        a.Read(tiffHeaderMark);

        TiffByteOrder order = (TiffByteOrder)BitConverter.ToUInt16(tiffHeaderMark, 0);
        bool littleEndian = order == TiffByteOrder.LittleEndian;

        ushort magicNumber = littleEndian ? BitConverter.ToUInt16(tiffHeaderMark, 2) : ByteOrderConverter.ReadUInt16BigEndian(tiffHeaderMark, 2);

        // Enum.IsDefined checks the mark against the enum's declared values.
        if (!Enum.IsDefined(typeof(TiffByteOrder), order) || (magicNumber != 42))
        {
            return null;
        }

        var header = new TiffHeader();
        header.SetByteOrder(order);
        // The offset is read in the same byte order as the magic number.
        header.SetIfdOffset(
            littleEndian
            ? BitConverter.ToUInt32(tiffHeaderMark, 4)
            : ByteOrderConverter.ReadUInt32BigEndian(tiffHeaderMark, 4));

        return header;
    }
}
