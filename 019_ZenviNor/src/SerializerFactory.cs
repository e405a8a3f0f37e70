/*
 * Maps an OwnerRef2 type code to an object that converts one value between a binary stream and the
 * inherited state field. CreateSerializer picks the class, passes the header's record index as the
 * code page for strings only, and throws for any code it does not list. Each nested class reads a
 * fixed layout. Where WriteState is present, it writes the fields in the same order.
 */
using System;
using System.IO;
using System.Text;

internal sealed class SerializerFactory
{
    /// <summary>
    /// Vector maps to a single uint reader and Decimal to the currency layout below; String is the
    /// only case that uses header.
    /// </summary>
    public IConfigurableEntity CreateSerializer(OwnerRef2 attrType, RecordContext header)
    {
        switch (attrType)
        {
            case OwnerRef2.Int16:
                return new Int16Serializer(attrType);
            case OwnerRef2.Int32:
                return new Int32Serializer(attrType);
            case OwnerRef2.Single:
                return new SingleSerializer(attrType);
            case OwnerRef2.String:
                return new StringSerializer(attrType, header.GetRecordIndex());
            case OwnerRef2.FileTime:
                return new FileTimeSerializer(attrType);
            case OwnerRef2.Decimal:
                return new CurrencySerializer(attrType);
            case OwnerRef2.Boolean:
                return new BooleanSerializer(attrType);
            case OwnerRef2.Vector:
                return new UInt32Serializer(attrType);
            case OwnerRef2.Empty:
                return new NullSerializer(attrType);
            default:
                throw new Exception(ResourceStrings2.GetString(-923278304));
        }
    }

    internal sealed class OleDateSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            double num = reader.ReadDouble();
            state = DateTime.FromOADate(num);
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write(((DateTime)state).ToOADate());
        }
    }

    internal sealed class CurrencySerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            _ = reader.ReadInt16();
            byte num = reader.ReadByte();
            byte b = reader.ReadByte();
            uint num2 = reader.ReadUInt32();
            // The 96-bit integer is the high word times 2^64 plus the low 64 bits that follow;
            // 18446744073709551616 is 2^64.
            decimal num3 = 18446744073709551616m * (decimal)num2;
            num3 += (decimal)reader.ReadUInt64();
            // Any nonzero sign byte negates the value.
            if (b != 0)
            {
                num3 = 0m - num3;
            }

            // The scale byte is the count of decimal places: low 12345, high 0 and scale 2 yield
            // 123.45.
            for (int i = 0; i < num; i++)
            {
                num3 /= 10m;
            }

            state = num3;
        }

        public override void WriteState(BinaryWriter writer)
        {
            // GetBits returns the 96-bit integer in elements 0–2 and, in element 3, the scale in
            // bits 16–23 and the sign in bit 31. They are written in ReadState's order: a zero
            // short, the scale byte, a sign byte of 0x80 or 0, the high 32 bits and the low 64
            // bits.
            int[] bits = decimal.GetBits((decimal)state);
            writer.Write((short)0);
            writer.Write((byte)((bits[3] >> 16) & 0xFF));
            writer.Write((byte)(bits[3] < 0 ? 0x80 : 0));
            writer.Write((uint)bits[2]);
            writer.Write(((ulong)(uint)bits[1] << 32) | (uint)bits[0]);
        }
    }

    internal sealed class StringSerializer : OwnedStateHolder
    {
        private uint byteCount;

        private byte[] data;

        private readonly int codePage;

        public StringSerializer(OwnerRef2 attrType, int codePage) : base(attrType)
        {
            this.codePage = codePage;
        }

        public override void ReadState(BinaryReader reader)
        {
            byteCount = reader.ReadUInt32();
            // The declared count is clamped to what is left in a seekable stream, but the padding
            // below is still computed from the declared count.
            data = reader.ReadBytes(GetReadableCount(reader, byteCount));
            state = Encoding.GetEncoding(codePage).GetString(data);
            // Skips up to the next multiple of four bytes after the text. For example, a 6-byte
            // string skips 2 more.
            int count = (4 - (int)(byteCount % 4)) % 4;
            reader.ReadBytes(count);
        }

        private static int GetReadableCount(BinaryReader reader, uint count)
        {
            // A count above int.MaxValue cannot be passed to ReadBytes, so it is rejected as
            // InvalidDataException. With a seekable stream, asking for 100 with 40 bytes left
            // returns 40; a non-seekable stream gets the count unchanged.
            if (count > int.MaxValue)
            {
                throw new InvalidDataException();
            }

            Stream stream = reader.BaseStream;
            if (stream != null && stream.CanSeek)
            {
                long remaining = Math.Max(0L, stream.Length - stream.Position);
                return (int)Math.Min((long)count, remaining);
            }

            return (int)count;
        }

        public override void WriteState(BinaryWriter writer)
        {
            // Mirrors ReadState: a byte-count prefix, the encoded bytes, then zero bytes up to a
            // multiple of four.
            data = Encoding.GetEncoding(codePage).GetBytes((string)state);
            byteCount = (uint)data.Length;
            int num = (4 - (int)(byteCount % 4)) % 4;
            writer.Write(byteCount);
            writer.Write(data);
            for (int i = 0; i < num; i++)
            {
                writer.Write((byte)0);
            }
        }
    }

    internal sealed class UInt32Serializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            state = reader.ReadUInt32();
        }
    }

    internal sealed class NullSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            // Consumes no bytes; the value is null, and WriteState writes nothing.
            state = null;
        }

        public override void WriteState(BinaryWriter writer)
        {
        }
    }

    internal sealed class FileTimeSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            long fileTime = reader.ReadInt64();
            // The long is a Windows file time; FromFileTime converts it to local time and
            // ToFileTime converts it back.
            state = DateTime.FromFileTime(fileTime);
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write(((DateTime)state).ToFileTime());
        }
    }

    internal sealed class MillisecondSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            // Integer division drops the remainder: 25000 reads as 2, which writes back as 20000.
            state = reader.ReadInt64() / 10000;
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write((long)state * 10000L);
        }
    }

    internal sealed class Int16Serializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            state = reader.ReadInt16();
        }

        public override void WriteState(BinaryWriter writer)
        {
            // Unboxing requires state to hold exactly a short; a boxed int here throws
            // InvalidCastException. The same holds for the casts in the other numeric writers.
            writer.Write((short)state);
        }
    }

    internal sealed class Int32Serializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            state = reader.ReadInt32();
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write((int)state);
        }
    }

    internal sealed class DoubleSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            state = reader.ReadDouble();
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write((double)state);
        }
    }

    internal sealed class SingleSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            state = reader.ReadSingle();
        }

        public override void WriteState(BinaryWriter writer)
        {
            writer.Write((float)state);
        }
    }

    internal sealed class BooleanSerializer : OwnedStateHolder
    {
        public override void ReadState(BinaryReader reader)
        {
            // Only 0xFFFF counts as true; 1 and every other value read as false.
            state = reader.ReadUInt16() == 65535;
        }
    }
}
