/*
 * Wraps the six-byte icon directory header (reserved word, image type, image count), which is
 * either read from stream offset 0 or built for a given count, and checks that it describes an
 * icon: reserved 0, type 1 and at least one image.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class IconHeader
{
    private byte[] headerBytes;

    public IconHeader(int imageCount)
    {
        // The count is narrowed to short, so values above 32767 wrap: 40000 becomes -25536, which
        // ValidateHeader then rejects.
        byte[] countBytes = BitConverter.GetBytes((short)imageCount);
        this.SetHeaderBytes(new byte[] { 0, 0, 1, 0, countBytes[0], countBytes[1] });
    }

    public IconHeader(byte[] value)
    {
        this.SetHeaderBytes(value);
    }

    public byte[] GetHeaderBytes()
    {
        return this.headerBytes;
    }

    private void SetHeaderBytes(byte[] value)
    {
        this.headerBytes = value;
    }

    public short GetReserved()
    {
        // Fields are decoded with BitConverter, so byte order follows the machine, while ICO
        // stores them little-endian.
        return BitConverter.ToInt16(this.GetHeaderBytes(), 0);
    }

    public short GetImageType()
    {
        return BitConverter.ToInt16(this.GetHeaderBytes(), 2);
    }

    public short GetImageCount()
    {
        return BitConverter.ToInt16(this.GetHeaderBytes(), 4);
    }

    public static IconHeader ReadHeader(StreamContainer stream)
    {
        stream.Position = 0L;
        byte[] buffer = new byte[6];
        stream.Read(buffer);
        return new IconHeader(buffer);
    }

    public static bool ValidateHeader(IconHeader header, bool exceptionOnWrongHeader)
    {
        // When exceptions are requested, the fields are tested in order, so the first bad one
        // decides the message; otherwise an invalid header just returns false.
        bool isValid = header.GetReserved() == 0 && header.GetImageType() == 1 && !(header.GetImageCount() < 1);
        if (!isValid && exceptionOnWrongHeader)
        {
            if (header.GetReserved() != 0)
            {
                throw new ImageException(StringTable.GetString(1522711884) + header.GetReserved().ToString());
            }
            if (header.GetImageType() != 1)
            {
                throw new ImageException(StringTable.GetString(1522711838) + header.GetImageType().ToString());
            }
            if (header.GetImageCount() <= 0)
            {
                throw new ImageException(StringTable.GetString(1522712047) + header.GetImageCount().ToString());
            }
        }
        return isValid;
    }
}
