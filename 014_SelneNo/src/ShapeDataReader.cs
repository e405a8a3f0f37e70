using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Strongly typed binary reader for shape data.
/// </summary>
internal sealed class ShapeDataReader : BinaryReader
{
    /// <summary>
    /// The reader takes no ownership rules beyond BinaryReader's own: disposing it also disposes
    /// the stream.
    /// </summary>
    internal ShapeDataReader(Stream input)
        : base(input)
    {
    }

    /// <summary>
    /// Reads an array of signed shorts preceded by its length.
    /// </summary>
    /// <returns>Array of values read from stream.</returns>
    internal int[] ReadCountedInt16s()
    {
        // The count is unsigned 16-bit, so 0 to 65535 values; a zero count yields an empty array.
        ushort length = base.ReadUInt16();
        return ReadInt16s(length);
    }

    /// <summary>
    /// Reads an array of signed shorts.
    /// </summary>
    /// <param name="length">Array length.</param>
    internal int[] ReadInt16s(int length)
    {
        // Each signed 16-bit value is widened to int, so -1 stays -1.
        int[] result = new int[length];

        for (int i = 0; i < length; i++)
        {
            result[i] = base.ReadInt16();
        }

        return result;
    }

    /// <summary>
    /// Reads a zero-terminated string.
    /// </summary>
    /// <param name="length">Length of string reservation.</param>
    /// <param name="encoding">Strings encoding.</param>
    /// <returns>The decoded string up to the first zero byte.</returns>
    internal string ReadNullTerminatedString(int length, Encoding encoding)
    {
        // The whole reservation is consumed even when the string is shorter, so the stream ends up
        // just past it.
        byte[] bytes = base.ReadBytes(length);

        int zeroIndex = 0;
        // With no zero byte, all bytes read are decoded. For example, a reservation of 8 holding
        // 'A', 'B', 0 decodes 2 bytes.
        for (; zeroIndex < bytes.Length; zeroIndex++)
        {
            if (bytes[zeroIndex] == 0)
            {
                break;
            }
        }

        return encoding.GetString(bytes, 0, zeroIndex);
    }

    /// <summary>
    /// Reads <see cref="PointF"/> struct from stream.
    /// </summary>
    /// <returns><see cref="PointF"/> value read from stream.</returns>
    internal PointF ReadPointF()
    {
        // Stored as y then x; the order of these two reads matters.
        short y = ReadInt16();
        var x = base.ReadInt16();
        return new PointF(x, y);
    }

    internal Point ReadPoint()
    {
        short y = ReadInt16();
        var x = base.ReadInt16();
        return new Point(x, y);
    }

    internal SizeF ReadSizeF()
    {
        short height = ReadInt16();
        var width = base.ReadInt16();
        return new SizeF(width, height);
    }

    /// <summary>
    /// Reads <see cref="RectangleF"/> struct from stream as (left, top, right, bottom).
    /// </summary>
    /// <returns><see cref="RectangleF"/> value read from stream.</returns>
    internal RectangleF ReadRectangleF()
    {
        // Example: left 10, top 20, right 30, bottom 50 gives a 20 by 30 rectangle at (10, 20).
        int[] ltrb = ReadInt16s(4);
        return RectangleF.FromLTRB(ltrb[0], ltrb[1], ltrb[2], ltrb[3]);
    }

    /// <summary>
    /// Reads <see cref="RectangleF"/> struct from stream as (bottom, right, top, left).
    /// </summary>
    /// <returns><see cref="RectangleF"/> value read from stream.</returns>
    internal RectangleF ReadReversedRectangle()
    {
        int[] rect = ReadInt16s(4);
        // Indices are reversed because the stream holds bottom, right, top, left.
        return RectangleF.FromLTRB(rect[3], rect[2], rect[1], rect[0]);
    }

    /// <summary>
    /// Reads in (height, width, y, x) order.
    /// </summary>
    internal RectangleF ReadReversedSizeRectangle()
    {
        int[] rect = ReadInt16s(4);
        // The stream holds height, width, y, x, mapped here to x, y, width, height.
        return new RectangleF(rect[3], rect[2], rect[1], rect[0]);
    }

    internal ArgbColor ReadColorValue()
    {
        // Four bytes are read; the fourth is discarded.
        int red = 0, blue = 0;
        byte green = base.ReadByte();
        byte alpha = base.ReadByte();
        red = alpha;
        blue = base.ReadByte();
        base.ReadByte();
        ArgbColor color = new ArgbColor((int)green, red, blue);
        return color;
    }

    /// <summary>
    /// Reads an array of points.
    /// </summary>
    internal PointF[] ReadCountedPointFs()
    {
        ushort length = base.ReadUInt16();
        return ReadPointFs(length);
    }

    /// <summary>
    /// Reads an array of points.
    /// </summary>
    /// <param name="length">Array length.</param>
    internal PointF[] ReadPointFs(int length)
    {
        PointF[] path = new PointF[length];

        for (int i = 0; i < length; i++)
        {
            // Unlike ReadPointF, pairs here are stored x first, then y.
            float x = base.ReadInt16();
            float y = base.ReadInt16();
            path[i] = new PointF(x, y);
        }

        return path;
    }

    /// <summary>
    /// Reads contours.
    /// </summary>
    /// <returns>Array of contour arrays.</returns>
    internal PointF[][] ReadPointFArrays()
    {
        // Layout: contour count, then every contour's point count as one block, then the points of
        // each contour in order.
        ushort contoursCount = base.ReadUInt16();
        PointF[][] result = new PointF[contoursCount][];

        var pointCounts = ReadInt16s(contoursCount);

        for (int i = 0; i < contoursCount; i++)
        {
            result[i] = this.ReadPointFs(pointCounts[i]);
        }

        return result;
    }
}
