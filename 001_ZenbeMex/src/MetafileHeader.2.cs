/// <summary>
/// Reads a resolution and a bounding box from a byte array with a fixed header layout, and converts
/// the box's width and height to points. Parse checks fixed signature bytes and follows a 32-bit
/// offset to a record. It skips one variable-length number, reads the record length, then reads a
/// resolution, a width flag and eight fields, of which the last four give the bounds. Each failed
/// check returns null. GetTemplate hands out a copy of a fixed byte array.
/// </summary>
internal sealed class MetafileHeader
{
    private readonly int unitsPerInch;

    private readonly int width;

    private readonly int height;

    private MetafileHeader(int unitsPerInch, int width, int height)
    {
        this.unitsPerInch = unitsPerInch;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Callers get copies through GetTemplate, so this array is never changed.
    /// </summary>
    private static readonly byte[] templateBytes = [
        215, 205, 198, 154, 0, 0, 255, 127, 255, 127, 255, 127, 255, 
		127, 3, 0, 0, 0, 0, 0, 18, 87, 1, 0, 9, 0, 0, 3, 39, 0, 0, 0, 
		1, 0, 8, 0, 0, 0, 0, 0, 5, 0, 0, 0, 11, 2, 255, 127, 255, 127, 
		5, 0, 0, 0, 12, 2, 2, 0, 2, 0, 5, 0, 0, 0, 6, 1, 1, 0, 
		0, 0, 8, 0, 0, 0, 250, 2, 5, 0, 1, 0, 0, 0, 0, 0, 
		0, 0, 4, 0, 0, 0, 45, 1, 0, 0, 3, 0, 0, 0, 0, 0
	];

    internal static MetafileHeader Parse(byte[] data)
    {
        if (data.Length < 16 || data[0] != 255 || data[1] != 87 || data[2] != 80 || data[3] != 67 || data[9] != 22 || data[10] != 2)
        {
            return null;
        }
        int offset = (int)DocumentCompat.ReadUInt32At(data, 4);
        // The record offset must lie past the 16-byte prefix, leave four bytes to read, and point
        // to a record whose second byte is 1.
        if (offset < 16 || offset + 4 > data.Length || data[offset + 1] != 1)
        {
            return null;
        }
        offset += 2;
        // The first variable-length number is skipped; only the second one, the record length, is
        // used.
        ReadVarInt(data, ref offset);
        if (offset >= data.Length)
        {
            return null;
        }
        int[] bounds;
        int index;
        int recordLength = ReadVarInt(data, ref offset);
        if (recordLength < 5 || offset + recordLength > data.Length)
        {
            return null;
        }
        int resolution = DocumentCompat.ReadUInt16At(data, offset);
        bool wide = data[offset + 4] == 1;
        // The byte at offset+4 selects 4-byte fields when it is 1, and 2-byte fields otherwise.
        int size = ((!wide) ? 2 : 4);
        // Skips the five-byte prefix and four fields. For example, with 2-byte fields the bounds
        // start at offset+13, so the record length must be at least 21.
        int start = offset + 5 + 4 * size;
        if (resolution == 0 || start + 4 * size > offset + recordLength)
        {
            return null;
        }
        bounds = new int[4];
        for (index = 0; index < 4; index++)
        {
            int position = start + index * size;
            // 2-byte values are sign-extended through short, so 0xFFFF becomes -1; 4-byte values
            // are cast straight to int.
            bounds[index] = (int)(wide ? DocumentCompat.ReadUInt32At(data, position) : ((uint)(short)DocumentCompat.ReadUInt16At(data, position)));
        }
        // Width is field 2 minus field 0 and height is field 3 minus field 1; a zero or negative
        // result rejects the header.
        int extentWidth = bounds[2] - bounds[0];
        int extentHeight = bounds[3] - bounds[1];
        if (extentWidth <= 0 || extentHeight <= 0)
        {
            return null;
        }
        return new MetafileHeader(resolution, extentWidth, extentHeight);
    }

    /// <summary>
    /// A single byte is the value unless it is 255. After 255 a 16-bit value follows, and if its
    /// top bit is set, its low 15 bits become the high half of a value joined with the next 16
    /// bits. For example, 0x8001 then 0x0002 gives 65538. When the bytes run short, the value read
    /// so far is returned.
    /// </summary>
    private static int ReadVarInt(byte[] data, ref int position)
    {
        int result = data[position++];
        if (result != 255 || position + 2 > data.Length)
        {
            return result;
        }
        result = DocumentCompat.ReadUInt16At(data, position);
        position += 2;
        if ((result & 0x8000) == 0 || position + 2 > data.Length)
        {
            return result;
        }
        result = ((result & 0x7FFF) << 16) | DocumentCompat.ReadUInt16At(data, position);
        position += 2;
        return result;
    }

    internal static byte[] GetTemplate()
    {
        return (byte[])templateBytes.Clone();
    }

    /// <summary>
    /// Instances come only from Parse, which rejects a zero resolution, so this never divides by
    /// zero. For example, width 2880 at 1440 units per inch gives 144 points.
    /// </summary>
    internal double WidthPoints()
    {
        return (double)width * 72.0 / (double)unitsPerInch;
    }

    internal double HeightPoints()
    {
        return (double)height * 72.0 / (double)unitsPerInch;
    }
}
