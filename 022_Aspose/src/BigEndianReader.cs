using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Binary reader class.
/// </summary>
internal sealed class BigEndianReader : System.IO.BinaryReader
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BigEndianReader"/> class.
    /// </summary>
    /// <param name="input">The input stream.</param>
    internal BigEndianReader(Stream input) : base(input)
    {
    }

    /// <summary>
    /// Reads the int array.
    /// </summary>
    /// <returns>The int array value.</returns>
    internal int[] ReadCountedInt16s()
    {
        // The count is an unsigned 16-bit value, so at most 65535 elements are read.
        ushort length = this.ReadUInt16();
        return this.ReadInt16s(length);
    }

    /// <summary>
    /// Reads the int array.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <returns>The array.</returns>
    internal int[] ReadInt16s(int length)
    {
        int[] array = new int[length];
        for (int i = 0; i < length; i++)
        {
            // Each 16-bit signed value is widened to int, so negative values keep their sign.
            array[i] = this.ReadInt16();
        }

        return array;
    }

    /// <summary>
    /// Reads the string.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <param name="encoding">The encoding.</param>
    /// <returns>The string value.</returns>
    internal string ReadFixedString(int count, Encoding encoding)
    {
        byte[] c = this.ReadBytes(count);
        int length;
        // Stops at the first zero byte; the whole count is still consumed from the stream. If no
        // zero is found, all bytes are decoded.
        for (length = 0; length < c.Length; length++)
        {
            if (c[length] == 0)
            {
                break;
            }
        }

        return encoding.GetString(c, 0, length);
    }

    /// <summary>
    /// Reads the point.
    /// </summary>
    /// <returns>The point.</returns>
    internal PointF ReadPointF()
    {
        // The stored order is y then x, the reverse of the order in the result.
        short y = this.ReadInt16();
        short x = this.ReadInt16();

        return new PointF(x, y);
    }

    /// <summary>
    /// Reads the single point.
    /// </summary>
    /// <returns>The single point.</returns>
    internal Point ReadPoint()
    {
        short y = this.ReadInt16();
        short x = this.ReadInt16();

        return new Point(x, y);
    }

    /// <summary>
    /// Reads the size.
    /// </summary>
    /// <returns>The size.</returns>
    internal SizeF ReadSizeF()
    {
        // Height is stored before width.
        short height = this.ReadInt16();
        short width = this.ReadInt16();

        return new SizeF(width, height);
    }

    /// <summary>
    /// Reads a rectangle
    /// </summary>
    /// <returns>The rectangle.</returns>
    internal RectangleF ReadRectangle()
    {
        int[] bounds = this.ReadInt16s(4);

        // Values are taken as left, top, right, bottom; for example 1, 2, 11, 22 gives a 10 by 20
        // rectangle.
        return RectangleF.FromLTRB(bounds[0], bounds[1], bounds[2], bounds[3]);
    }

    /// <summary>
    /// Reads a rectangle with its bounds in reversed order.
    /// </summary>
    /// <returns>The rectangle value.</returns>
    internal RectangleF ReadRectangleReversed()
    {
        int[] bounds = this.ReadInt16s(4);

        // The stored order is bottom, right, top, left, so the values are taken from the end.
        return RectangleF.FromLTRB(bounds[3], bounds[2], bounds[1], bounds[0]);
    }

    /// <summary>
    /// Reads a rectangle given as location and size in reversed order.
    /// </summary>
    /// <returns>The rectangle.</returns>
    internal RectangleF ReadRectangleSwapped()
    {
        int[] bounds = this.ReadInt16s(4);
        // The stored order is height, width, y, x.
        return new RectangleF(bounds[3], bounds[2], bounds[1], bounds[0]);
    }

    /// <summary>
    /// Reads the RGB color.
    /// </summary>
    /// <returns>The RGB color.</returns>
    internal RgbColor ReadColor()
    {
        int r = this.ReadByte();
        int g = this.ReadByte();
        int b = this.ReadByte();

        // Skip the fourth byte
        this.ReadByte();

        return new RgbColor(r, g, b);
    }

    /// <summary>
    /// Reads the point array
    /// </summary>
    /// <returns>The point array.</returns>
    internal PointF[] ReadCountedPoints()
    {
        ushort length = this.ReadUInt16();

        return this.ReadPoints(length);
    }

    /// <summary>
    /// Reads the point array.
    /// </summary>
    /// <param name="length">The array length.</param>
    /// <returns>The point array.</returns>
    internal PointF[] ReadPoints(int length)
    {
        PointF[] returnPoints = new PointF[length];
        for (int i = 0; i < length; i++)
        {
            // Unlike ReadPointF, points in arrays are stored x first, then y.
            int x = this.ReadInt16();
            int y = this.ReadInt16();
            returnPoints[i] = new PointF(x, y);
        }

        return returnPoints;
    }

    /// <summary>
    /// Reads the points array
    /// </summary>
    /// <returns>The point array.</returns>
    internal PointF[][] ReadPointArrays()
    {
        ushort length = this.ReadUInt16();
        PointF[][] pointArray = new PointF[length][];
        // All lengths come before any point data, so they are read in one pass first.
        int[] arrayLengths = this.ReadInt16s(length);

        for (int i = 0; i < length; i++)
        {
            pointArray[i] = this.ReadPoints(arrayLengths[i]);
        }

        return pointArray;
    }
}
