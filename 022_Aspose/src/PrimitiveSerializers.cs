/*
 * Supplies binary write and read delegates for primitive types, string, byte array and the
 * System.Drawing point, size and rectangle structs, and registers each pair in
 * RegisterSerializers. Each writer casts or unboxes the object to its type and emits it through
 * BinaryWriter. The matching reader consumes the same bytes in the same order through BinaryReader
 * and returns the value boxed. Strings and byte arrays carry a leading bool so null survives a
 * round trip, while the drawing structs are written field by field with no header.
 */
using System.IO;

using System.Drawing;

internal static class PrimitiveSerializers
{
    /// <summary>
    /// Registers serialization and deserialization methods that are used to create their
    /// binary representation.
    /// </summary>
    public static void RegisterSerializers()
    {
        // Register binary serialize/deserialize methods for primitive types
        FormatterRegistry.RegisterDelegates<bool>(WriteBoolean, ReadBoolean);
        // Each registration pairs a type with one writer and one reader from this class. A change
        // to either method of a pair must be mirrored in the other, or stored data is misread.
        FormatterRegistry.RegisterDelegates<char>(WriteChar, ReadChar);
        FormatterRegistry.RegisterDelegates<byte>(WriteByte, ReadByte);
        FormatterRegistry.RegisterDelegates<sbyte>(WriteSByte, ReadSByte);
        FormatterRegistry.RegisterDelegates<short>(WriteInt16, ReadInt16);
        FormatterRegistry.RegisterDelegates<ushort>(WriteUInt16, ReadUInt16);
        FormatterRegistry.RegisterDelegates<int>(WriteInt32, ReadInt32);
        FormatterRegistry.RegisterDelegates<uint>(WriteUInt32, ReadUInt32);
        FormatterRegistry.RegisterDelegates<long>(WriteInt64, ReadInt64);
        FormatterRegistry.RegisterDelegates<ulong>(WriteUInt64, ReadUInt64);
        FormatterRegistry.RegisterDelegates<float>(WriteSingle, ReadSingle);
        FormatterRegistry.RegisterDelegates<double>(WriteDouble, ReadDouble);
        // The decimal pair uses BinaryWriter's fixed 16-byte layout, whatever the value's scale.
        FormatterRegistry.RegisterDelegates<decimal>(WriteDecimal, ReadDecimal);
        FormatterRegistry.RegisterDelegates<string>(WriteString, ReadString);
        FormatterRegistry.RegisterDelegates<byte[]>(WriteBytes, ReadBytes);
        // Register binary serialize/deserialize methods for drawing structures
        FormatterRegistry.RegisterDelegates<Point>(WritePoint, ReadPoint);
        FormatterRegistry.RegisterDelegates<PointF>(WritePointF, ReadPointF);
        FormatterRegistry.RegisterDelegates<Size>(WriteSize, ReadSize);
        FormatterRegistry.RegisterDelegates<SizeF>(WriteSizeF, ReadSizeF);
        FormatterRegistry.RegisterDelegates<Rectangle>(WriteRectangle, ReadRectangle);
        FormatterRegistry.RegisterDelegates<RectangleF>(WriteRectangleF, ReadRectangleF);
    }

    /// <summary>
    /// Unboxing needs the exact boxed type, so passing a boxed int to WriteInt64 throws
    /// InvalidCastException instead of widening; the same holds for each value-type writer here.
    /// </summary>
    private static void WriteBoolean(object value, BinaryWriter writer)
    {
        writer.Write((bool)value);
    }

    private static object ReadBoolean(BinaryReader reader)
    {
        return reader.ReadBoolean();
    }
    
    /// <summary>
    /// A char is encoded with the writer's text encoding, so its byte count varies, and the reader
    /// needs the same encoding to decode it.
    /// </summary>
    private static void WriteChar(object value, BinaryWriter writer)
    {
        writer.Write((char)value);
    }
    
    private static object ReadChar(BinaryReader reader)
    {
        return reader.ReadChar();
    }
    
    private static void WriteByte(object value, BinaryWriter writer)
    {
        writer.Write((byte)value);
    }
    
    private static object ReadByte(BinaryReader reader)
    {
        return reader.ReadByte();
    }
    
    private static void WriteSByte(object value, BinaryWriter writer)
    {
        writer.Write((sbyte)value);
    }
    
    private static object ReadSByte(BinaryReader reader)
    {
        return reader.ReadSByte();
    }
    
    /// <summary>
    /// BinaryWriter writes integers little-endian: short takes 2 bytes, int 4 and long 8, so the
    /// short value 1 becomes 01 00.
    /// </summary>
    private static void WriteInt16(object value, BinaryWriter writer)
    {
        writer.Write((short)value);
    }
    
    private static object ReadInt16(BinaryReader reader)
    {
        return reader.ReadInt16();
    }
    
    private static void WriteUInt16(object value, BinaryWriter writer)
    {
        writer.Write((ushort)value);
    }
    
    private static object ReadUInt16(BinaryReader reader)
    {
        return reader.ReadUInt16();
    }
    
    private static void WriteInt32(object value, BinaryWriter writer)
    {
        writer.Write((int)value);
    }
    
    private static object ReadInt32(BinaryReader reader)
    {
        return reader.ReadInt32();
    }
    
    private static void WriteUInt32(object value, BinaryWriter writer)
    {
        writer.Write((uint)value);
    }
    
    private static object ReadUInt32(BinaryReader reader)
    {
        return reader.ReadUInt32();
    }
    
    private static void WriteInt64(object value, BinaryWriter writer)
    {
        writer.Write((long)value);
    }
    
    private static object ReadInt64(BinaryReader reader)
    {
        return reader.ReadInt64();
    }
    
    private static void WriteUInt64(object value, BinaryWriter writer)
    {
        writer.Write((ulong)value);
    }
    
    private static object ReadUInt64(BinaryReader reader)
    {
        return reader.ReadUInt64();
    }
    
    private static void WriteSingle(object value, BinaryWriter writer)
    {
        writer.Write((float)value);
    }
    
    private static object ReadSingle(BinaryReader reader)
    {
        return reader.ReadSingle();
    }
    
    private static void WriteDouble(object value, BinaryWriter writer)
    {
        writer.Write((double)value);
    }
    
    private static object ReadDouble(BinaryReader reader)
    {
        return reader.ReadDouble();
    }
    
    private static void WriteDecimal(object value, BinaryWriter writer)
    {
        writer.Write((decimal)value);
    }
    
    private static object ReadDecimal(BinaryReader reader)
    {
        return reader.ReadDecimal();
    }
    
    /// <summary>
    /// Writes a bool flag first: false alone for null, or true followed by the string with its
    /// 7-bit encoded length prefix. With a UTF-8 writer, "abc" becomes 01 01 03 61 62 63 and null
    /// becomes a single 00.
    /// </summary>
    private static void WriteString(object value, BinaryWriter writer)
    {
        if (value == null)
        {
            writer.Write(false);
        }
        else
        {
            writer.Write(true);
            writer.Write((string)value);
        }
    }
    
    private static object ReadString(BinaryReader reader)
    {
        // The flag is read before the string to keep the reader aligned, and a false flag returns
        // null without reading further.
        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
        {
            return null;
        }
        return reader.ReadString();
    }
    
    /// <summary>
    /// Uses the same null flag as WriteString, but the length is a plain 4-byte int: new byte[] {1,
    /// 2, 3} is written as 01 03 00 00 00 01 02 03.
    /// </summary>
    private static void WriteBytes(object value, BinaryWriter writer)
    {
        if (value == null)
        {
            writer.Write(false);
        }
        else
        {
            writer.Write(true);
            byte[] array = (byte[])value;
            writer.Write(array.Length);
            writer.Write(array);
        }
    }
    
    private static object ReadBytes(BinaryReader reader)
    {
        bool hasValue = reader.ReadBoolean();
        if (!hasValue)
        {
            return null;
        }
        // BinaryReader.ReadBytes returns a shorter array when the stream ends early and throws on
        // a negative count, so a truncated stream yields fewer bytes than were written.
        int count = reader.ReadInt32();
        return reader.ReadBytes(count);
    }
    
    /// <summary>
    /// Point and Size are two 4-byte ints, and their float forms are two 4-byte singles. Each takes
    /// eight bytes with no flag.
    /// </summary>
    private static void WritePoint(object value, BinaryWriter writer)
    {
        Point point = (Point)value;
        writer.Write(point.X);
        writer.Write(point.Y);
    }
    
    private static object ReadPoint(BinaryReader reader)
    {
        // X is read before Y to match the order WritePoint used; swapping these lines would swap
        // the coordinates.
        int x = reader.ReadInt32();
        int y = reader.ReadInt32();
        return new Point(x, y);
    }
    
    private static void WritePointF(object value, BinaryWriter writer)
    {
        PointF pointF = (PointF)value;
        writer.Write(pointF.X);
        writer.Write(pointF.Y);
    }
    
    private static object ReadPointF(BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        return new PointF(x, y);
    }
    
    private static void WriteSize(object value, BinaryWriter writer)
    {
        Size size = (Size)value;
        writer.Write(size.Width);
        writer.Write(size.Height);
    }
    
    private static object ReadSize(BinaryReader reader)
    {
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        return new Size(width, height);
    }
    
    private static void WriteSizeF(object value, BinaryWriter writer)
    {
        SizeF sizeF = (SizeF)value;
        writer.Write(sizeF.Width);
        writer.Write(sizeF.Height);
    }
    
    private static object ReadSizeF(BinaryReader reader)
    {
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        return new SizeF(width, height);
    }
    
    /// <summary>
    /// Writes X, Y, Width and Height as four ints, 16 bytes, and ReadRectangle reads them in this
    /// order, so Rectangle(1, 2, 3, 4) round-trips unchanged.
    /// </summary>
    private static void WriteRectangle(object value, BinaryWriter writer)
    {
        System.Drawing.Rectangle rectangle = (System.Drawing.Rectangle)value;
        writer.Write(rectangle.X);
        writer.Write(rectangle.Y);
        writer.Write(rectangle.Width);
        writer.Write(rectangle.Height);
    }
    
    private static object ReadRectangle(BinaryReader reader)
    {
        int x = reader.ReadInt32();
        int y = reader.ReadInt32();
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        return new System.Drawing.Rectangle(x, y, width, height);
    }
    
    private static void WriteRectangleF(object value, BinaryWriter writer)
    {
        RectangleF rectangleF = (RectangleF)value;
        writer.Write(rectangleF.X);
        writer.Write(rectangleF.Y);
        writer.Write(rectangleF.Width);
        writer.Write(rectangleF.Height);
    }
    /// <summary>
    /// Rebuilds from X, Y, Width and Height, not from right and bottom edges, so the values must
    /// come back in the order WriteRectangleF wrote them.
    /// </summary>
    private static object ReadRectangleF(BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        return new RectangleF(x, y, width, height);
    }
}
