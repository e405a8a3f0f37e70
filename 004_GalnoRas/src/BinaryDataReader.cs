/*
 * Reads the fields of a binary layout from any stream as arrays, strings, points, rectangles,
 * colours, matrices and path groups, building on BinaryReader's primitive reads. Array and string
 * readers first pass their element count and element size to EnsureAvailable, which rejects
 * negative counts and, on seekable streams, counts that need more bytes than remain, so an
 * implausible length fails before a large array is allocated. Overloads with no count argument
 * read a 32-bit count prefix themselves and then call the counted overload. The path group readers
 * combine these pieces: a group count, a length table and then each group's points.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal class BinaryDataReader : BinaryReader
{        

    internal BinaryDataReader(Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Layout is a 32-bit count followed by that many 32-bit integers; a negative or oversized
    /// count is rejected by the counted overload.
    /// </summary>
    internal int[] ReadInt32Array()
    {
        int count = this.ReadInt32();
        return this.ReadInt32Array(count);
    }

    internal int[] ReadInt32Array(int count)
    {
        this.EnsureAvailable(count, 4);
        int[] array = new int[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadInt32();
        }
        return array;
    }

    /// <summary>
    /// Each element is a signed 16-bit value widened to int, so 0xFFFF in the stream becomes -1,
    /// not 65535.
    /// </summary>
    internal int[] ReadInt16Array(int count)
    {
        this.EnsureAvailable(count, 2);
        int[] array = new int[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadInt16();
        }
        return array;
    }

    internal float[] ReadSingleArray()
    {
        int count = this.ReadInt32();
        return this.ReadSingleArray(count);
    }

    internal float[] ReadSingleArray(int count)
    {
        this.EnsureAvailable(count, 4);
        float[] array = new float[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadSingle();
        }
        return array;
    }

    /// <summary>
    /// length counts UTF-16 code units, not bytes: a length of 5 reads 10 bytes and decodes them as
    /// little-endian UTF-16.
    /// </summary>
    internal string ReadUnicodeString(int length)
    {
        this.EnsureAvailable(length, 2);
        byte[] bytes = this.ReadBytes(length * 2);
        return Encoding.Unicode.GetString(bytes);
    }

    /// <summary>
    /// Each byte becomes the char with the same code, so bytes above 127 map to U+0080–U+00FF and
    /// are not replaced, as Encoding.ASCII would replace them.
    /// </summary>
    internal string ReadAsciiString(int length)
    {
        StringBuilder stringBuilder;
        this.EnsureAvailable(length, 1);
        byte[] array = this.ReadBytes(length);
        stringBuilder = new StringBuilder();
        byte[] array2 = array;
        foreach (byte num in array2)
        {
            stringBuilder.Append((char)num);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The integer coordinates are converted to float, which holds integers exactly only up to
    /// 2^24; for example, 16777217 is read as 16777216.
    /// </summary>
    internal PointF ReadPointInt()
    {
        int num = this.ReadInt32();
        int num2 = this.ReadInt32();
        return new PointF((float)num, (float)num2);
    }

    internal PointF ReadPointSingle()
    {
        float num = base.ReadSingle();
        float num2 = this.ReadSingle();
        return new PointF(num, num2);
    }

    internal SizeF ReadSizeInt()
    {
        int num = this.ReadInt32();
        int num2 = this.ReadInt32();
        return new SizeF((float)num, (float)num2);
    }

    /// <summary>
    /// The four integers are two opposite corners in any order, and Min and Max put them in order
    /// so width and height are never negative. For example, 10, 20, 2, 5 gives left 2, top 5, right
    /// 10, bottom 20, so the width is 8 and the height is 15.
    /// </summary>
    internal RectangleF ReadRectangleInt()
    {
        int val = this.ReadInt32();
        int val2 = this.ReadInt32();
        int val3 = this.ReadInt32();
        int val4 = this.ReadInt32();
        return RectangleF.FromLTRB((float)Math.Min(val, val3), (float)Math.Min(val2, val4), (float)Math.Max(val, val3), (float)Math.Max(val2, val4));
    }

    /// <summary>
    /// Unlike ReadRectangleInt, the values are taken as x, y, width and height and are not put in
    /// order, so a negative width or height is kept as read.
    /// </summary>
    public RectangleF ReadRectangleSingle()
    {
        float x = this.ReadSingle();
        float y = this.ReadSingle();
        float width = this.ReadSingle();
        float height = this.ReadSingle();
        return new RectangleF(x, y, width, height);
    }               

    /// <summary>
    /// Consumes four bytes but passes only the first three, in stream order, to the three-argument
    /// constructor; the fourth byte is read only to move past it.
    /// </summary>
    internal ArgbColor3 ReadColorBytes()
    {
        byte b = this.ReadByte();
        byte g = this.ReadByte();
        byte b2 = this.ReadByte();
        this.ReadByte();
        return new ArgbColor3((int)b, (int)g, (int)b2);
    }

    /// <summary>
    /// Passes the four bytes to the four-argument constructor in reverse stream order: the last
    /// byte read is the first argument.
    /// </summary>
    internal ArgbColor3 ReadColorBytesReversed()
    {
        int b = ReadByte();
        int g = ReadByte();
        int b2 = ReadByte();
        int a = ReadByte();
        return new ArgbColor3(a, b2, g, b);
    }

    /// <summary>
    /// Each point is two 32-bit floats, hence 8 bytes per element in the length check.
    /// </summary>
    internal PointF[] ReadPointSingleArray(int count)
    {
        this.EnsureAvailable(count, 8);
        PointF[] array = new PointF[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadPointSingle();
        }
        return array;
    }

    internal PointF[] ReadPointIntArray()
    {
        int count = this.ReadInt32();
        return this.ReadPointIntArray(count);
    }

    /// <summary>
    /// Each point is two 32-bit integers (8 bytes), converted to float in the same way as
    /// ReadPointInt.
    /// </summary>
    internal PointF[] ReadPointIntArray(int count)
    {
        this.EnsureAvailable(count, 8);
        PointF[] array = new PointF[count];
        for (int i = 0; i < count; i++)
        {
            int val = this.ReadInt32();
            int val2 = this.ReadInt32();
            array[i] = new PointF(val, val2);
        }
        return array;
    }

    internal PointF[] ReadPointShortArray()
    {
        int count = this.ReadInt32();
        return this.ReadPointShortArray(count);
    }

    /// <summary>
    /// Each point is two signed 16-bit integers, so 4 bytes per point.
    /// </summary>
    internal PointF[] ReadPointShortArray(int count)
    {
        this.EnsureAvailable(count, 4);
        PointF[] array = new PointF[count];
        for (int i = 0; i < count; i++)
        {
            int val = this.ReadInt16();
            int val2 = this.ReadInt16();
            array[i] = new PointF(val, val2);
        }
        return array;
    }

    /// <summary>
    /// Layout: group count, one 32-bit value that is skipped, a table of count point counts, then
    /// each group's points in order. For example, count 2 and table [3, 1] read 3 points and then 1
    /// point, 8 bytes each. Every point count in the table passes its own EnsureAvailable check
    /// when its group is read.
    /// </summary>
    internal PointF[][] ReadPathGroupsInt()
    {
        int count = this.ReadInt32();
        this.ReadInt32();
        // The count is checked before the jagged array is allocated, so an oversized count fails
        // here and not at allocation.
        this.EnsureAvailable(count, 4);
        PointF[][] array = new PointF[count][];
        int[] array2 = this.ReadInt32Array(count);
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadPointIntArray(array2[i]);
        }
        return array;
    }

    /// <summary>
    /// Same layout as ReadPathGroupsInt, but each point is a pair of 16-bit integers.
    /// </summary>
    internal PointF[][] ReadPathGroupsShort()
    {
        int count = this.ReadInt32();
        this.ReadInt32();
        this.EnsureAvailable(count, 4);
        PointF[][] array = new PointF[count][];
        int[] array2 = this.ReadInt32Array(count);
        for (int i = 0; i < count; i++)
        {
            array[i] = this.ReadPointShortArray(array2[i]);
        }
        return array;
    }

    /// <summary>
    /// Reads six 32-bit floats and passes them to the TransformMatrix constructor in the order they
    /// are read.
    /// </summary>
    internal TransformMatrix ReadMatrix()
    {
        float x = ReadSingle();
        float x2 = ReadSingle();
        float elementScaleY = ReadSingle();
        float rotationAngle = ReadSingle();
        float transfromOffsetX = ReadSingle();
        float transfromOffsetY = ReadSingle();
        return new TransformMatrix(x, x2, elementScaleY, rotationAngle, transfromOffsetX, transfromOffsetY);
    }

    /// <summary>
    /// One byte per command, cast straight to PointFlags; byte values that the enum does not define
    /// are kept as they are.
    /// </summary>
    internal PointFlags[] ReadPathCommands(int count)
    {
        this.EnsureAvailable(count, 1);
        PointFlags[] array = new PointFlags[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = (PointFlags)this.ReadByte();
        }
        return array;
    }

     /// <summary>
     /// Four 32-bit integers go to the ScaleConverter2 constructor in stream order.
     /// </summary>
     internal ScaleConverter2 ReadIntRectangle()
    {
        int width = ReadInt32();
        int height = ReadInt32();
        int imageMode = ReadInt32();
        int duration = ReadInt32();
        return new ScaleConverter2(width, height, imageMode, duration);
    }

    /// <summary>
    /// Throws InvalidDataException for a negative count and EndOfStreamException when count ×
    /// elementSize bytes are not left in a seekable stream. Non-seekable streams skip the length
    /// check, so running short is found only by the element reads themselves.
    /// </summary>
    private void EnsureAvailable(int count, int elementSize)
    {
        if (count < 0)
        {
            throw new InvalidDataException("Negative element count in binary data.");
        }
        Stream stream = this.BaseStream;
        // The multiplication is done in long, so a large count times the element size cannot wrap
        // around to a small or negative int and slip past the check.
        if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
    }
}
