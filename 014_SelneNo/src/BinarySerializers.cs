/*
 * Registers a write delegate and a read delegate with ConverterRegistry for each primitive,
 * string, byte array and System.Drawing geometry type. Each reader must consume exactly the bytes
 * its writer produced, in the same order, or every value after it in the stream is misread. The
 * string and byte array formats can hold null because they start with a bool presence flag; the
 * value types are written as fixed fields. The nested Serializers class supplies the named
 * methods, and lambdas supply the rest.
 */
using System;
using System.IO;
using System.Drawing;

internal static class BinarySerializers
{
  /// <summary>
  /// Write and read sides are registered together, so a change to one side's field order or width
  /// must be made to the other side as well.
  /// </summary>
  public static void RegisterSerializers()
  {
    // A bool takes one byte: BinaryWriter writes 1 for true and 0 for false.
    ConverterRegistry.RegisterDelegates<bool>(
      new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) => writer.Write((bool) value)),
      new ConverterRegistry.ReadDelegate(Serializers.ReadBool));
    // BinaryWriter writes a char in its own encoding, UTF-8 by default, so it can take more than
    // one byte; ReadChar decodes with the reader's encoding, and the two encodings must agree.
    ConverterRegistry.RegisterDelegates<char>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteChar),
      new ConverterRegistry.ReadDelegate(Serializers.ReadChar));
    ConverterRegistry.RegisterDelegates<byte>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteByte),
      new ConverterRegistry.ReadDelegate(Serializers.ReadByte));
    ConverterRegistry.RegisterDelegates<sbyte>(
      new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) => writer.Write((sbyte) value)),
      new ConverterRegistry.ReadDelegate(Serializers.ReadSByte));
    ConverterRegistry.RegisterDelegates<short>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteShort),
      new ConverterRegistry.ReadDelegate((BinaryReader reader) => (object) reader.ReadInt16()));
    ConverterRegistry.RegisterDelegates<ushort>(
      new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) => writer.Write((ushort) value)),
      new ConverterRegistry.ReadDelegate(Serializers.ReadUShort));
    ConverterRegistry.RegisterDelegates<int>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteInt),
      new ConverterRegistry.ReadDelegate(Serializers.ReadInt));
    ConverterRegistry.RegisterDelegates<uint>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteUInt),
      new ConverterRegistry.ReadDelegate(Serializers.ReadUInt));
    ConverterRegistry.RegisterDelegates<long>(
      new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) => writer.Write((long) value)),
      new ConverterRegistry.ReadDelegate(Serializers.ReadLong));
    ConverterRegistry.RegisterDelegates<ulong>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteULong),
      new ConverterRegistry.ReadDelegate(Serializers.ReadULong));
    ConverterRegistry.RegisterDelegates<float>(
      new ConverterRegistry.WriteDelegate((object value, BinaryWriter writer) => writer.Write((float) value)),
      new ConverterRegistry.ReadDelegate((BinaryReader reader) => (object) reader.ReadSingle()));
    ConverterRegistry.RegisterDelegates<double>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteDouble),
      new ConverterRegistry.ReadDelegate(Serializers.ReadDouble));
    // A decimal is written as its fixed 16-byte representation.
    ConverterRegistry.RegisterDelegates<decimal>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteDecimal),
      new ConverterRegistry.ReadDelegate(Serializers.ReadDecimal));
    // Strings carry a null flag before the length-prefixed text, so null and "" stay distinct
    // after a round trip.
    ConverterRegistry.RegisterDelegates<string>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteString),
      new ConverterRegistry.ReadDelegate(Serializers.ReadString));
    // Byte array layout is a bool flag, then a 4-byte length, then the raw bytes; {1,2,3} takes 1
    // + 4 + 3 = 8 bytes, and null takes 1 byte.
    ConverterRegistry.RegisterDelegates<byte[]>(new ConverterRegistry.WriteDelegate((object a, BinaryWriter b) =>
    {
      if (a == null)
      {
        b.Write(false);
      }
      else
      {
        b.Write(true);
        byte[] bytes = (byte[]) a;
        // The length is a fixed Int32 rather than the variable-length prefix BinaryWriter puts on
        // strings; ReadByteArray reads it back with ReadInt32.
        b.Write(bytes.Length);
        b.Write(bytes);
      }
    }), new ConverterRegistry.ReadDelegate(Serializers.ReadByteArray));
    // A Point is X then Y as two Int32 values, 8 bytes in all.
    ConverterRegistry.RegisterDelegates<System.Drawing.Point>(new ConverterRegistry.WriteDelegate((object a, BinaryWriter b) =>
    {
      Point point = (Point) a;
      b.Write(point.X);
      b.Write(point.Y);
    }), new ConverterRegistry.ReadDelegate((BinaryReader a) =>
    {
      // Separate statements fix the read order to X then Y, mirroring the writer.
      int x = a.ReadInt32();
      int y = a.ReadInt32();
      return (object) new System.Drawing.Point(x, y);
    }));
    ConverterRegistry.RegisterDelegates<System.Drawing.PointF>(
      new ConverterRegistry.WriteDelegate(Serializers.WritePointF),
      new ConverterRegistry.ReadDelegate(Serializers.ReadPointF));
    ConverterRegistry.RegisterDelegates<System.Drawing.Size>(
      new ConverterRegistry.WriteDelegate(Serializers.WriteSize),
      new ConverterRegistry.ReadDelegate(Serializers.ReadSize));
    // A SizeF is Width then Height as two 4-byte floats.
    ConverterRegistry.RegisterDelegates<System.Drawing.SizeF>(new ConverterRegistry.WriteDelegate((object a, BinaryWriter b) =>
    {
      SizeF sizeF = (SizeF) a;
      b.Write(sizeF.Width);
      b.Write(sizeF.Height);
    }), new ConverterRegistry.ReadDelegate((BinaryReader a) =>
    {
      float width = a.ReadSingle();
      float height = a.ReadSingle();
      return (object) new System.Drawing.SizeF(width, height);
    }));
    // A Rectangle is written as X, Y, Width, Height, four Int32 values (16 bytes), in the exact
    // order ReadRectangle reads them.
    ConverterRegistry.RegisterDelegates<Rectangle>(new ConverterRegistry.WriteDelegate((object a, BinaryWriter b) =>
    {
      Rectangle rectangle = (Rectangle) a;
      b.Write(rectangle.X);
      b.Write(rectangle.Y);
      b.Write(rectangle.Width);
      b.Write(rectangle.Height);
    }), new ConverterRegistry.ReadDelegate(Serializers.ReadRectangle));
    // Four floats in the order X, Y, Width, Height, matching ReadRectangleF.
    ConverterRegistry.RegisterDelegates<System.Drawing.RectangleF>(new ConverterRegistry.WriteDelegate((object a, BinaryWriter b) =>
    {
      RectangleF rectangleF = (RectangleF) a;
      b.Write(rectangleF.X);
      b.Write(rectangleF.Y);
      b.Write(rectangleF.Width);
      b.Write(rectangleF.Height);
    }), new ConverterRegistry.ReadDelegate(Serializers.ReadRectangleF));
  }

  /// <summary>
  /// Read methods return the value boxed as object. Write methods unbox with a direct cast, which
  /// needs the exact boxed type, so a boxed int passed to WriteShort throws InvalidCastException.
  /// </summary>
  private static class Serializers
  {
    internal static object ReadBool(BinaryReader a)
    {
      return (object) a.ReadBoolean();
    }

    internal static void WriteChar(object a, BinaryWriter b)
    {
      b.Write((char) a);
    }

    internal static object ReadChar(BinaryReader a)
    {
      return (object) a.ReadChar();
    }

    internal static void WriteByte(object a, BinaryWriter b)
    {
      b.Write((byte) a);
    }

    internal static object ReadByte(BinaryReader a)
    {
      return (object) a.ReadByte();
    }

    internal static object ReadSByte(BinaryReader a)
    {
      return (object) a.ReadSByte();
    }

    internal static void WriteShort(object a, BinaryWriter b)
    {
      b.Write((short) a);
    }

    internal static object ReadUShort(BinaryReader a)
    {
      return (object) a.ReadUInt16();
    }

    internal static void WriteInt(object a, BinaryWriter b)
    {
      b.Write((int) a);
    }

    internal static object ReadInt(BinaryReader a)
    {
      return (object) a.ReadInt32();
    }

    internal static void WriteUInt(object a, BinaryWriter b)
    {
      b.Write((uint) a);
    }

    internal static object ReadUInt(BinaryReader a)
    {
      return (object) a.ReadUInt32();
    }

    internal static object ReadLong(BinaryReader a)
    {
      return (object) a.ReadInt64();
    }

    internal static void WriteULong(object a, BinaryWriter b)
    {
      b.Write((ulong) a);
    }

    internal static object ReadULong(BinaryReader a)
    {
      return (object) a.ReadUInt64();
    }

    internal static void WriteDouble(object a, BinaryWriter b)
    {
      b.Write((double) a);
    }

    internal static object ReadDouble(BinaryReader a)
    {
      return (object) a.ReadDouble();
    }

    internal static void WriteDecimal(object a, BinaryWriter b)
    {
      b.Write((Decimal) a);
    }

    internal static object ReadDecimal(BinaryReader a)
    {
      return (object) a.ReadDecimal();
    }

    internal static void WriteString(object a, BinaryWriter b)
    {
      // Null is written as a single false byte, and ReadString turns that back into null.
      if (a == null)
      {
        b.Write(false);
        return;
      }
      // After the true flag, BinaryWriter prefixes the text with its byte length in 7-bit encoded
      // form, so "ab" is flag, 2, 'a', 'b'.
      b.Write(true);
      b.Write((string) a);
    }

    internal static object ReadString(BinaryReader a)
    {
      if (!a.ReadBoolean())
        return (object) null;
      return (object) a.ReadString();
    }

    internal static object ReadByteArray(BinaryReader a)
    {
      // A false flag means null was written, and no length or data follows.
      if (!a.ReadBoolean())
        return (object) null;
      int count = a.ReadInt32();
      // If the stream ends early, BinaryReader.ReadBytes returns fewer than count bytes rather
      // than failing, and a negative count throws.
      return (object) a.ReadBytes(count);
    }

    /// <summary>
    /// Two floats, X then Y, the same layout as SizeF.
    /// </summary>
    internal static void WritePointF(object a, BinaryWriter b)
    {
      PointF pointF = (PointF) a;
      b.Write(pointF.X);
      b.Write(pointF.Y);
    }

    internal static object ReadPointF(BinaryReader a)
    {
      float x = a.ReadSingle();
      float y = a.ReadSingle();
      return (object) new PointF(x, y);
    }

    /// <summary>
    /// Width then Height as Int32, the same layout as Point.
    /// </summary>
    internal static void WriteSize(object a, BinaryWriter b)
    {
      Size size = (Size) a;
      b.Write(size.Width);
      b.Write(size.Height);
    }

    internal static object ReadSize(BinaryReader a)
    {
      int width = a.ReadInt32();
      int height = a.ReadInt32();
      return (object) new Size(width, height);
    }

    internal static object ReadRectangle(BinaryReader a)
    {
      int x = a.ReadInt32();
      int y = a.ReadInt32();
      int width = a.ReadInt32();
      int height = a.ReadInt32();
      return (object) new Rectangle(x, y, width, height);
    }

    internal static object ReadRectangleF(BinaryReader a)
    {
      float x = a.ReadSingle();
      float y = a.ReadSingle();
      float width = a.ReadSingle();
      float height = a.ReadSingle();
      return (object) new System.Drawing.RectangleF(x, y, width, height);
    }
  }
}
