/*
 * Builds, reads and checks the six-byte icon directory header, made of three shorts: reserved,
 * image type and image count. A header comes from an image count, from raw bytes, or from
 * ReadHeader, which calls V(0L) on the source and then passes a six-byte buffer to V. Validate
 * accepts only reserved 0, type 1 and a count of at least 1.
 */
using System;

internal sealed class IconHeader
{
    private byte[] bytes;

    public IconHeader(int imageCount)
    {
        byte[] count = BitConverter.GetBytes((short) imageCount);
        // With a count of 3 on a little-endian machine the bytes are 0, 0, 1, 0, 3, 0; counts
        // above 32767 wrap negative in the short cast.
        this.SetBytes(new byte[] {0, 0, 1, 0, count[0], count[1]});
    }

    public IconHeader(byte[] bytes)
    {
        this.SetBytes(bytes);
    }

    public byte[] Bytes()
    {
        return bytes;
    }

    private void SetBytes(byte[] value)
    {
        bytes = value;
    }

    public short Reserved()
    {
        return BitConverter.ToInt16(this.Bytes(), 0);
    }

    public short ImageType()
    {
        return BitConverter.ToInt16(this.Bytes(), 2);
    }

    public short ImageCount()
    {
        return BitConverter.ToInt16(this.Bytes(), 4);
    }

    public static IconHeader ReadHeader(DataSource source)
    {
        source.V(0L);
        var data = new byte[6];
        source.V(data);
        return new IconHeader(data);
    }

    public static bool Validate(IconHeader header, bool throwOnError)
    {
        var valid = header.Reserved() == 0 && header.ImageType() == 1 && !(header.ImageCount() < 1);
        // The non-short-circuit & only gates the throws; the first failing check, in reserved,
        // type, count order, decides the exception message.
        if (!valid & throwOnError)
        {
            if (header.Reserved() != 0)
            {
                throw new InvalidGridException(StringTable.d(2013444633) + header.Reserved());
            }

            if (header.ImageType() != 1)
            {
                throw new InvalidGridException(StringTable.d(2013444823) + header.ImageType());
            }

            if (header.ImageCount() <= 0)
            {
                throw new InvalidGridException(StringTable.d(2013444774) + header.ImageCount());
            }
        }

        return valid;
    }
}
