/*
 * Extends BinaryReader with readers for the integer points, rectangles, colors, matrices, strings
 * and counted arrays found in graphics records. Each array reader first calls EnsureAvailable, so
 * a count larger than the bytes left in a seekable stream throws EndOfStreamException before the
 * array is allocated. The parameterless overloads read an Int32 element count themselves, and the
 * group readers read a count, skip one Int32, then read per-group lengths before each point array.
 */
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class GraphicsBinaryReader : global::System.IO.BinaryReader
{
    internal GraphicsBinaryReader(Stream input)
      : base(input)
    {
    }

    internal int[] ReadInt32Array()
    {
        int num = ReadInt32();
        return this.ReadInt32Array(num);
    }

    internal int[] ReadInt32Array(int arrayLength)
    {
        this.EnsureAvailable(arrayLength, 4);
        int[] numArray = new int[arrayLength];
        for (int index = 0; index < arrayLength; ++index)
            numArray[index] = ReadInt32();
        return numArray;
    }

    internal int[] ReadInt16Array(int arrayLength)
    {
        this.EnsureAvailable(arrayLength, 2);
        int[] numArray = new int[arrayLength];
        for (int index = 0; index < arrayLength; ++index)
            numArray[index] = ReadInt16();
        return numArray;
    }

    internal float[] ReadSingleArray()
    {
        int count = ReadInt32();
        return this.ReadSingleArray(count);
    }

    internal float[] ReadSingleArray(int arrayLength)
    {
        this.EnsureAvailable(arrayLength, 4);
        float[] numArray = new float[arrayLength];
        for (int index = 0; index < arrayLength; ++index)
            numArray[index] = ReadSingle();
        return numArray;
    }

    /// <summary>
    /// Reads up to two bytes per character. On a seekable stream the byte count is capped at the
    /// bytes remaining, and it is always capped at int.MaxValue. A negative strLength reaches
    /// ReadBytes as a negative count, which throws ArgumentOutOfRangeException.
    /// </summary>
    internal string ReadUnicodeString(int strLength)
    {
        long count1 = (long) strLength * 2;
        Stream stream = BaseStream;
        if (count1 > 0 && stream.CanSeek)
            count1 = System.Math.Min(count1, System.Math.Max(0L, stream.Length - stream.Position));
        if (count1 > int.MaxValue)
            count1 = int.MaxValue;
        byte[] bytes = ReadBytes((int) count1);
        int count2;
        // Scans in aligned pairs and stops at the first pair that is 00 00. For example, the bytes
        // 41 00 42 00 00 00 78 00 give "AB". An odd trailing byte is never decoded.
        for (count2 = 0; count2 + 1 < bytes.Length && (bytes[count2] != (byte) 0 || bytes[count2 + 1] != (byte) 0); count2 += 2)
        {
        }
        return Encoding.Unicode.GetString(bytes, 0, count2);
    }

    internal PointF ReadPointF()
    {
        return new PointF(ReadInt32(), ReadInt32());
    }

    internal SizeF ReadSizeF()
    {
        return new SizeF(ReadInt32(), ReadInt32());
    }

    internal RectangleF ReadRectangleF()
    {
        // The four Int32 values are read in left, top, right, bottom order, not as x, y, width,
        // height.
        return RectangleF.FromLTRB(ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32());
    }

    /// <summary>
    /// Four bytes are consumed. The first three go to the ArgbColor constructor in order, and the
    /// fourth is read only to keep the stream aligned.
    /// </summary>
    internal ArgbColor ReadColor()
    {
        byte red = ReadByte();
        int green = ReadByte();
        int blue = ReadByte();
        ReadByte();
        return new ArgbColor(red, green, blue);
    }

    internal PointF[] ReadPointFArray()
    {
        int num = ReadInt32();
        return this.ReadPointFArray(num);
    }

    internal PointF[] ReadPointFArray(int ptsCount)
    {
        this.EnsureAvailable(ptsCount, 8);
        PointF[] pointFArray = new PointF[ptsCount];
        for (int index = 0; index < ptsCount; ++index)
        {
            int num1 = ReadInt32();
            int num2 = ReadInt32();
            pointFArray[index] = new PointF(num1, num2);
        }
        return pointFArray;
    }

    internal PointF[] ReadPointF16Array()
    {
        int num = ReadInt32();
        return this.ReadPointF16Array(num);
    }

    internal PointF[] ReadPointF16Array(int ptsCount)
    {
        this.EnsureAvailable(ptsCount, 4);
        PointF[] pointFArray = new PointF[ptsCount];
        for (int index = 0; index < ptsCount; ++index)
        {
            int num1 = ReadInt16();
            int num2 = ReadInt16();
            pointFArray[index] = new PointF(num1, num2);
        }
        return pointFArray;
    }

    /// <summary>
    /// The Int32 after the group count is read and discarded. Each group is then checked again by
    /// ReadPointFArray against its own length.
    /// </summary>
    internal PointF[][] ReadPointFArrayGroups()
    {
        int num1 = ReadInt32();
        ReadInt32();
        this.EnsureAvailable(num1, 4);
        PointF[][] pointFArray = new PointF[num1][];
        int[] numArray = this.ReadInt32Array(num1);
        for (int index = 0; index < num1; ++index)
            pointFArray[index] = this.ReadPointFArray(numArray[index]);
        return pointFArray;
    }

    internal PointF[][] ReadPointF16ArrayGroups()
    {
        int num1 = ReadInt32();
        ReadInt32();
        this.EnsureAvailable(num1, 4);
        PointF[][] pointFArray = new PointF[num1][];
        int[] numArray = this.ReadInt32Array(num1);
        for (int index = 0; index < num1; ++index)
            pointFArray[index] = this.ReadPointF16Array(numArray[index]);
        return pointFArray;
    }

    internal Transform2D ReadMatrix()
    {
        float M11 = ReadSingle();
        float M12 = ReadSingle();
        float M21 = ReadSingle();
        float M22 = ReadSingle();
        float dx = ReadSingle();
        float dy = ReadSingle();
        return new Transform2D(M11, M12, M21, M22, dx, dy);
    }

    internal PathPointType2[] ReadPathPointTypes(int length)
    {
        this.EnsureAvailable(length, 1);
        PathPointType2[] typeArray = new PathPointType2[length];
        for (int index = 0; index < length; ++index)
            typeArray[index] = (PathPointType2) ReadByte();
        return typeArray;
    }

    /// <summary>
    /// The product is taken in long so that a large count cannot overflow. For example, 1,000,000
    /// points of 8 bytes with 100 bytes left gives 8,000,000 &gt; 100 and throws. Non-seekable
    /// streams only get the negative-count check.
    /// </summary>
    private void EnsureAvailable(int count, int elementSize)
    {
        if (count < 0)
            throw new EndOfStreamException();
        Stream stream = BaseStream;
        if (stream.CanSeek && (long) count * elementSize > stream.Length - stream.Position)
            throw new EndOfStreamException();
    }
}
