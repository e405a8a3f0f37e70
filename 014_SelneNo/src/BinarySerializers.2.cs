/*
 * Registers binary writer/reader delegate pairs with SerializerRegistry2 for the primitive types,
 * decimal, string, byte[] and the System.Drawing point, size and rectangle structs. Each writer
 * receives the value boxed as object and writes it with BinaryWriter. Numbers are written
 * little-endian. Each reader consumes the same bytes in the same order and returns the value boxed
 * again, so the two halves of a pair must always change together. Many delegates are method groups
 * on the one shared SerializerHandlers instance, cached in its static fields the first time they
 * are built. The others are lambdas created anew on every call. string and byte[] carry a leading
 * presence flag so that null survives a round trip.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

internal static class BinarySerializers
{
    /// <summary>
    /// Each ?? expression builds a delegate only while its cache field is still null and otherwise
    /// reuses the stored one, so calling this method again hands the registry the same instances
    /// for those types and fresh ones only for the lambda slots.
    /// </summary>
    public static void RegisterSerializers()
    {
        // 序列化方法匿名函数
        SerializerRegistry2.RegisterDelegates<bool>(
            SerializerHandlers.BoolWriter ?? (SerializerHandlers.BoolWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteBool)),
            SerializerHandlers.BoolReader ?? (SerializerHandlers.BoolReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadBool))
        );
        // A char goes through the writer's text encoding, so its byte count depends on that
        // encoding and on the character (one byte for 'A' under UTF-8); the reading side must use
        // the same encoding.
        SerializerRegistry2.RegisterDelegates<char>(
            SerializerHandlers.CharWriter ?? (SerializerHandlers.CharWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteChar)),
            SerializerHandlers.CharReader ?? (SerializerHandlers.CharReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadChar))
        );
        SerializerRegistry2.RegisterDelegates<byte>(
            SerializerHandlers.ByteWriter ?? (SerializerHandlers.ByteWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteByte)),
            SerializerHandlers.ByteReader ?? (SerializerHandlers.ByteReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadByte))
        );
        // Writer lambdas unbox with an exact cast, so a boxed int handed to the sbyte writer
        // throws InvalidCastException rather than converting, and a null value throws
        // NullReferenceException.
        SerializerRegistry2.RegisterDelegates<sbyte>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((sbyte)a); }),
            SerializerHandlers.SByteReader ?? (SerializerHandlers.SByteReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadSByte))
        );
        SerializerRegistry2.RegisterDelegates<short>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((short)a); }),
            SerializerHandlers.ShortReader ?? (SerializerHandlers.ShortReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadShort))
        );
        // A ushort uses two fresh lambdas and takes two little-endian bytes, so 0x1234 is written
        // as 34 12.
        SerializerRegistry2.RegisterDelegates<ushort>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((ushort)a); }),
            new SerializerRegistry2.ValueReader((BinaryReader a) => a.ReadUInt16())
        );
        SerializerRegistry2.RegisterDelegates<int>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((int)a); }),
            SerializerHandlers.IntReader ?? (SerializerHandlers.IntReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadInt))
        );
        SerializerRegistry2.RegisterDelegates<uint>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((uint)a); }),
            SerializerHandlers.UIntReader ?? (SerializerHandlers.UIntReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadUInt))
        );
        // A long or ulong takes eight bytes; a long of -1 is written as eight 0xFF bytes.
        SerializerRegistry2.RegisterDelegates<long>(
            SerializerHandlers.LongWriter ?? (SerializerHandlers.LongWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteLong)),
            SerializerHandlers.LongReader ?? (SerializerHandlers.LongReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadLong))
        );
        SerializerRegistry2.RegisterDelegates<ulong>(
            SerializerHandlers.ULongWriter ?? (SerializerHandlers.ULongWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteULong)),
            SerializerHandlers.ULongReader ?? (SerializerHandlers.ULongReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadULong))
        );
        // A float is the four-byte IEEE single, so 1.0f is written as 00 00 80 3F.
        SerializerRegistry2.RegisterDelegates<float>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) => { b.Write((float)a); }),
            SerializerHandlers.FloatReader ?? (SerializerHandlers.FloatReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadFloat))
        );
        SerializerRegistry2.RegisterDelegates<double>(
            SerializerHandlers.DoubleWriter ?? (SerializerHandlers.DoubleWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteDouble)),
            SerializerHandlers.DoubleReader ?? (SerializerHandlers.DoubleReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadDouble))
        );
        // A decimal is always 16 bytes, and ReadDecimal reads it back in the same layout that
        // Write(decimal) produced.
        SerializerRegistry2.RegisterDelegates<decimal>(
            SerializerHandlers.DecimalWriter ?? (SerializerHandlers.DecimalWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteDecimal)),
            SerializerHandlers.DecimalReader ?? (SerializerHandlers.DecimalReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadDecimal))
        );
        // A string is a presence byte followed by BinaryWriter's length-prefixed text: under
        // UTF-8, "ab" becomes 01 02 61 62, and null becomes the single byte 00.
        SerializerRegistry2.RegisterDelegates<string>(
            SerializerHandlers.StringWriter ?? (SerializerHandlers.StringWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteString)),
            SerializerHandlers.StringReader ?? (SerializerHandlers.StringReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadString))
        );
        SerializerRegistry2.RegisterDelegates<byte[]>(
            SerializerHandlers.ByteArrayWriter ?? (SerializerHandlers.ByteArrayWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteByteArray)),
            new SerializerRegistry2.ValueReader((BinaryReader a) =>
            {
                // The byte[] format is a presence byte, a four-byte length and then the raw bytes,
                // so {7, 8} takes seven bytes (01, 02 00 00 00, 07 08). An empty array is written
                // as 01 00 00 00 00 and read back as an empty array, not as null.
                if (!a.ReadBoolean()) return null;
                int count = a.ReadInt32();
                // If the stream ends early, ReadBytes returns a shorter array instead of throwing;
                // a negative count makes it throw ArgumentOutOfRangeException.
                return a.ReadBytes(count);
            })
        );
        SerializerRegistry2.RegisterDelegates<Point>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) =>
            {
                Point pt = (Point)a;
                // A Point is X then Y as two Int32 values, eight bytes in total, which is the
                // order ReadPoint expects.
                b.Write(pt.X); b.Write(pt.Y);
            }),
            SerializerHandlers.PointReader ?? (SerializerHandlers.PointReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadPoint))
        );
        SerializerRegistry2.RegisterDelegates<PointF>(
            SerializerHandlers.PointFWriter ?? (SerializerHandlers.PointFWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WritePointF)),
            SerializerHandlers.PointFReader ?? (SerializerHandlers.PointFReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadPointF))
        );
        SerializerRegistry2.RegisterDelegates<Size>(
            SerializerHandlers.SizeWriter ?? (SerializerHandlers.SizeWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteSize)),
            SerializerHandlers.SizeReader ?? (SerializerHandlers.SizeReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadSize))
        );
        SerializerRegistry2.RegisterDelegates<SizeF>(
            SerializerHandlers.SizeFWriter ?? (SerializerHandlers.SizeFWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteSizeF)),
            new SerializerRegistry2.ValueReader((BinaryReader a) =>
            {
                // h holds the Width that WriteSizeF wrote first, and w holds the Height. SizeF(h,
                // w) takes width then height, so each value lands back in its own field.
                float h = a.ReadSingle(); float w = a.ReadSingle();
                return new SizeF(h, w);
            })
        );
        SerializerRegistry2.RegisterDelegates<Rectangle>(
            new SerializerRegistry2.ValueWriter((object a, BinaryWriter b) =>
            {
                Rectangle r = (Rectangle)a;
                // A Rectangle is X, Y, Width, Height as four Int32 values (16 bytes); for example
                // (1, 2, 30, 40) becomes 01 00 00 00 02 00 00 00 1E 00 00 00 28 00 00 00.
                b.Write(r.X); b.Write(r.Y); b.Write(r.Width); b.Write(r.Height);
            }),
            SerializerHandlers.RectangleReader ?? (SerializerHandlers.RectangleReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadRectangle))
        );
        SerializerRegistry2.RegisterDelegates<RectangleF>(
            SerializerHandlers.RectangleFWriter ?? (SerializerHandlers.RectangleFWriter = new SerializerRegistry2.ValueWriter(SerializerHandlers.Instance.WriteRectangleF)),
            SerializerHandlers.RectangleFReader ?? (SerializerHandlers.RectangleFReader = new SerializerRegistry2.ValueReader(SerializerHandlers.Instance.ReadRectangleF))
        );
    }

    /// <summary>
    /// Holds the method bodies behind the cached delegates; Instance is the target of every
    /// method-group delegate created in RegisterSerializers.
    /// </summary>
    [Serializable]
    private sealed class SerializerHandlers
    {
        /// <summary>
        /// Created once by the static initializer and readonly, so every cached delegate bound to
        /// it keeps pointing at the same object.
        /// </summary>
        public static readonly SerializerHandlers Instance = new SerializerHandlers();

        // 委托缓存
        public static SerializerRegistry2.ValueWriter BoolWriter;      // bool 序列化
        public static SerializerRegistry2.ValueReader BoolReader;      // bool 反序列化
        public static SerializerRegistry2.ValueWriter CharWriter;      // char 序列化
        public static SerializerRegistry2.ValueReader CharReader;      // char 反序列化
        public static SerializerRegistry2.ValueWriter ByteWriter;      // byte 序列化
        public static SerializerRegistry2.ValueReader ByteReader;      // byte 反序列化
        public static SerializerRegistry2.ValueWriter SByteWriter;      // sbyte 序列化
        public static SerializerRegistry2.ValueReader SByteReader;      // sbyte 反序列化
        public static SerializerRegistry2.ValueWriter ShortWriter;      // short 序列化
        public static SerializerRegistry2.ValueReader ShortReader;      // short 反序列化
        public static SerializerRegistry2.ValueWriter UShortWriter;      // ushort 序列化
        public static SerializerRegistry2.ValueReader UShortReader;      // ushort 反序列化
        public static SerializerRegistry2.ValueWriter IntWriter;      // int 序列化
        public static SerializerRegistry2.ValueReader IntReader;      // int 反序列化
        public static SerializerRegistry2.ValueWriter UIntWriter;      // uint 序列化
        public static SerializerRegistry2.ValueReader UIntReader;      // uint 反序列化
        public static SerializerRegistry2.ValueWriter LongWriter;      // long 序列化
        public static SerializerRegistry2.ValueReader LongReader;      // long 反序列化
        public static SerializerRegistry2.ValueWriter ULongWriter;      // ulong 序列化
        public static SerializerRegistry2.ValueReader ULongReader;      // ulong 反序列化
        public static SerializerRegistry2.ValueWriter FloatWriter;      // float 序列化
        public static SerializerRegistry2.ValueReader FloatReader;      // float 反序列化
        public static SerializerRegistry2.ValueWriter DoubleWriter;      // double 序列化
        public static SerializerRegistry2.ValueReader DoubleReader;      // double 反序列化
        public static SerializerRegistry2.ValueWriter DecimalWriter;      // decimal 序列化
        public static SerializerRegistry2.ValueReader DecimalReader;      // decimal 反序列化
        public static SerializerRegistry2.ValueWriter StringWriter;      // string 序列化
        public static SerializerRegistry2.ValueReader StringReader;      // string 反序列化
        public static SerializerRegistry2.ValueWriter ByteArrayWriter;      // byte[] 序列化
        public static SerializerRegistry2.ValueReader ByteArrayReader;      // byte[] 反序列化
        public static SerializerRegistry2.ValueWriter PointWriter;      // Point 序列化
        public static SerializerRegistry2.ValueReader PointReader;      // Point 反序列化
        public static SerializerRegistry2.ValueWriter PointFWriter;      // PointF 序列化
        public static SerializerRegistry2.ValueReader PointFReader;      // PointF 反序列化
        public static SerializerRegistry2.ValueWriter SizeWriter;      // Size 序列化
        public static SerializerRegistry2.ValueReader SizeReader;      // Size 反序列化
        public static SerializerRegistry2.ValueWriter SizeFWriter;      // SizeF 序列化
        public static SerializerRegistry2.ValueReader SizeFReader;      // SizeF 反序列化
        public static SerializerRegistry2.ValueWriter RectangleWriter;      // Rectangle 序列化
        public static SerializerRegistry2.ValueReader RectangleReader;      // Rectangle 反序列化
        public static SerializerRegistry2.ValueWriter RectangleFWriter;      // RectangleF 序列化
        public static SerializerRegistry2.ValueReader RectangleFReader;      // RectangleF 反序列化

        /// <summary>
        /// Each Write/Read method below is one half of a pair and must mirror its partner's field
        /// order and widths exactly.
        /// </summary>
        public void WriteBool(object a, BinaryWriter b) { b.Write((bool)a); }
        public object ReadBool(BinaryReader a) => a.ReadBoolean();

        public void WriteChar(object a, BinaryWriter b) { b.Write((char)a); }
        public object ReadChar(BinaryReader a) => a.ReadChar();

        public void WriteByte(object a, BinaryWriter b) { b.Write((byte)a); }
        public object ReadByte(BinaryReader a) => a.ReadByte();

        public object ReadSByte(BinaryReader a) => a.ReadSByte();

        // 短整型
        public object ReadShort(BinaryReader a) => a.ReadInt16();
        
        // 整型
        public object ReadInt(BinaryReader a) => a.ReadInt32();
        
        // 无符号整型
        public object ReadUInt(BinaryReader a) => a.ReadUInt32();
        
        // 长整型
        public void WriteLong(object a, BinaryWriter b) { b.Write((long)a); }
        public object ReadLong(BinaryReader a) => a.ReadInt64();
        public void WriteULong(object a, BinaryWriter b) { b.Write((ulong)a); }
        public object ReadULong(BinaryReader a) => a.ReadUInt64();
        
        // 浮点型
        public object ReadFloat(BinaryReader a) => a.ReadSingle();
        public void WriteDouble(object a, BinaryWriter b) { b.Write((double)a); }
        public object ReadDouble(BinaryReader a) => a.ReadDouble();
        
        // 高精度小数
        public void WriteDecimal(object a, BinaryWriter b) { b.Write((decimal)a); }
        public object ReadDecimal(BinaryReader a) => a.ReadDecimal();
        
        // 字符串
        public void WriteString(object a, BinaryWriter b)
        {
            // A null string is written as a single false byte and nothing else; ReadString sees
            // that byte and returns null without reading further.
            if (a == null) 
            {
                b.Write(false); 
                return;
            }
            // The true flag comes before the length-prefixed text, so an empty string is written
            // as 01 00 and read back as empty, not null.
            b.Write(true); 
            b.Write((string)a);
        }
        
        public object ReadString(BinaryReader a)
        {
            // The flag must be read first; otherwise ReadString would treat the flag byte as the
            // length prefix of the text.
            if (!a.ReadBoolean()) return null;
            return a.ReadString();
        }
        
        // 字节数组
        public void WriteByteArray(object a, BinaryWriter b)
        {
            // A null array writes only the false flag, the same scheme as WriteString, and the
            // byte[] reader lambda returns null when it sees that flag.
            if (a == null)
            {
                b.Write(false);
                return;
            }
            b.Write(true);
            byte[] c = (byte[])a;
            // The length goes out as a little-endian Int32 before the content so the reader knows
            // how many bytes to take; Write(byte[]) itself adds no prefix.
            b.Write(c.Length);
            b.Write(c);
        }
        
        // 点
        public object ReadPoint(BinaryReader a)
        {
            // The locals named width and height hold X and Y, read in the order the Point writer
            // lambda emits them.
            int width = a.ReadInt32();
            int height = a.ReadInt32();
            return new Point(width, height);
        }
        
        // 点浮点型
        public void WritePointF(object a, BinaryWriter b)
        {
            // A PointF is X then Y as two four-byte floats, the order that ReadPointF reads them
            // back.
            PointF pt = (PointF)a;
            b.Write(pt.X);
            b.Write(pt.Y);
        }
        
        public object ReadPointF(BinaryReader a)
        {
            float width = a.ReadSingle();
            float height = a.ReadSingle();
            return new PointF(width, height);
        }
        
        // 尺寸
        public void WriteSize(object a, BinaryWriter b)
        {
            // Width is written before Height, and ReadSize reads them in that order.
            Size size = (Size)a;
            b.Write(size.Width);
            b.Write(size.Height);
        }
        
        public object ReadSize(BinaryReader a)
        {
            int width = a.ReadInt32();
            int height = a.ReadInt32();
            return new Size(width, height);
        }
        
        // 尺寸浮点型
        public void WriteSizeF(object a, BinaryWriter b)
        {
            SizeF size = (SizeF)a;
            b.Write(size.Width);
            b.Write(size.Height);
        }
        
        // 矩形
        public object ReadRectangle(BinaryReader a)
        {
            // The values come back as X, Y, Width, Height, matching the Rectangle writer lambda
            // and the argument order of Rectangle's constructor.
            int left = a.ReadInt32();
            int top = a.ReadInt32();
            int width = a.ReadInt32();
            int height = a.ReadInt32();
            return new Rectangle(left, top, width, height);
        }
        
        public void WriteRectangleF(object a, BinaryWriter b)
        {
            // A RectangleF is four floats (16 bytes) in the X, Y, Width, Height order that
            // ReadRectangleF consumes.
            RectangleF r = (RectangleF)a;
            b.Write(r.X);
            b.Write(r.Y);
            b.Write(r.Width);
            b.Write(r.Height);
        }
        
        // 矩形浮点型
        public object ReadRectangleF(BinaryReader a)
        {
            float left = a.ReadSingle();
            float top = a.ReadSingle();
            float width = a.ReadSingle();
            float height = a.ReadSingle();
            return new RectangleF(left, top, width, height);
        }
    }
}
