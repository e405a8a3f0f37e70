/*
 * Maps a type code to a codec that reads or writes one value through a BinaryReader or
 * BinaryWriter. CreateSerializer picks the codec from the low byte of the code and passes on the
 * full code and is_null_terminated; the string and polymorphic codecs also receive a code page.
 * Each thread gets its own factory through Current. The length-prefixed codecs call
 * EnsureAvailable before reading, so on a seekable stream a length larger than the bytes that
 * remain fails early. PolymorphicSerializer reads a nested type code and goes back through Current
 * to build the inner codec.
 */
using System;
using System.IO;
using System.Threading;

internal sealed partial class SerializerFactory2
{
	private sealed partial class UInt32Serializer : PropertyCodec<uint>
	{
		/// <summary>
		/// Uses the same four-byte layout as UIntSerializer, so codes 19 and 23 produce identical
		/// bytes.
		/// </summary>
		public override uint ReadValue(BinaryReader reader)
		{
			return reader.ReadUInt32();
		}

		public override void WriteValue(BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class DateTimeFileTimeSerializer : PropertyCodec<DateTime>
	{
		public override DateTime ReadValue(BinaryReader reader)
		{
			// The Int64 is a Windows file time. FromFileTime returns local time, and ToFileTime
			// converts to UTC according to the value's Kind.
			return DateTime.FromFileTime(reader.ReadInt64());
		}

		public override void WriteValue(BinaryWriter writer, DateTime value)
		{
			writer.Write(value.ToFileTime());
		}
	}

	private sealed partial class UInt16Serializer : PropertyCodec<ushort>
	{
		public override ushort ReadValue(BinaryReader reader)
		{
			return reader.ReadUInt16();
		}

		public override void WriteValue(BinaryWriter writer, ushort value)
		{
			writer.Write(value);
		}
	}

	[Serializable]
	private sealed class SharedInstanceHolder
	{
		public static readonly SharedInstanceHolder Instance = new SharedInstanceHolder();
	}

	private sealed class EncodedStringSerializer : PropertyCodec<string>
	{
		/// <summary>
		/// Holds the bytes of the latest value read or written; each call replaces it.
		/// </summary>
		private byte[] buffer;

		/// <summary>
		/// Passed to Encoding.GetEncoding on every read and write.
		/// </summary>
		private readonly int codePage;

		public EncodedStringSerializer(ItemKey key, int code_page, bool is_null_terminated)
			: base(key, is_null_terminated)
		{
			codePage = code_page;
		}

		public override string ReadValue(BinaryReader reader)
		{
			// The layout is a UInt32 byte count followed by that many encoded bytes; the count is
			// in bytes, not characters.
			uint num = reader.ReadUInt32();
			EnsureAvailable(reader, num);
			buffer = reader.ReadBytes((int)num);
			return System.Text.Encoding.GetEncoding(codePage).GetString(buffer);
		}

		public override void WriteValue(BinaryWriter writer, string value)
		{
			// The prefix counts encoded bytes, so in a multibyte code page it can exceed the
			// string's character count.
			buffer = System.Text.Encoding.GetEncoding(codePage).GetBytes(value);
			writer.Write((uint)buffer.Length);
			writer.Write(buffer);
		}
	}

	private sealed partial class Int64Serializer : PropertyCodec<long>
	{
		public override long ReadValue(BinaryReader reader)
		{
			return reader.ReadInt64();
		}

		public override void WriteValue(BinaryWriter writer, long value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class BooleanSerializer : PropertyCodec<bool>
	{
		public override bool ReadValue(BinaryReader reader)
		{
			// Only 0xFFFF reads as true; 0, 1 or any other value reads as false. The result is
			// also kept in dfiq.
			dfiq = reader.ReadUInt16() == ushort.MaxValue;
			return (bool)dfiq;
		}

		public override void WriteValue(BinaryWriter writer, bool value)
		{
			// True is written as 0xFFFF and false as 0, which round-trips through the read rule.
			writer.Write((ushort)(value ? ushort.MaxValue : 0));
		}
	}

	private sealed partial class SByteSerializer : PropertyCodec<sbyte>
	{
		public override sbyte ReadValue(BinaryReader reader)
		{
			return reader.ReadSByte();
		}

		public override void WriteValue(BinaryWriter writer, sbyte value)
		{
			writer.Write(value);
		}
	}

	private sealed class UnicodeStringSerializer : PropertyCodec<string>
	{
		private byte[] buffer;

		private readonly int codePage;

		public UnicodeStringSerializer(ItemKey key, int code_page, bool is_null_terminated)
			: base(key, is_null_terminated)
		{
			codePage = code_page;
		}

		public override string ReadValue(BinaryReader reader)
		{
			// The UInt32 prefix counts UTF-16 code units, so the byte length is twice the prefix.
			// The check multiplies in long, so a large count is compared without wrapping.
			uint num = reader.ReadUInt32();
			EnsureAvailable(reader, (long)num * 2);
			buffer = reader.ReadBytes((int)num * 2);
			return System.Text.Encoding.Unicode.GetString(buffer);
		}

		public override void WriteValue(BinaryWriter writer, string value)
		{
			buffer = System.Text.Encoding.Unicode.GetBytes(value);
			// Halving the byte length gives the code-unit count: "ab" encodes to 4 bytes and
			// writes a prefix of 2.
			writer.Write((uint)(buffer.Length >> 1));
			writer.Write(buffer);
		}
	}

	private sealed partial class UInt64Serializer : PropertyCodec<ulong>
	{
		public override ulong ReadValue(BinaryReader reader)
		{
			return reader.ReadUInt64();
		}

		public override void WriteValue(BinaryWriter writer, ulong value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class DecimalSerializer : PropertyCodec<decimal>
	{
		public override decimal ReadValue(BinaryReader reader)
		{
			// The layout is two ignored bytes, a scale byte, a sign byte (nonzero means negative),
			// a UInt32 high part, then the low 64 bits.
			reader.ReadInt16();
			byte scale = reader.ReadByte();
			byte sign = reader.ReadByte();
			uint hi = reader.ReadUInt32();
			// Rebuilds the 96-bit integer as high × 2^64 plus the low UInt64, then applies the
			// sign and divides by ten once per scale step. Example: scale 1, sign 0x80, high 0 and
			// low 15 give -15 and then -1.5.
			decimal result = 18446744073709551616m * (decimal)hi;
			result += (decimal)reader.ReadUInt64();
			if (sign != 0)
			{
				result = -result;
			}
			for (int i = 0; i < scale; i++)
			{
				result /= 10m;
			}
			dfiq = result;
			return result;
		}

		public override void WriteValue(BinaryWriter writer, decimal value)
		{
			// decimal.GetBits returns the low, middle and high words and then a flags word. The
			// sign is bit 31 of the flags and the scale sits in bits 16–23.
			int[] bits = decimal.GetBits(value);
			bool num = (bits[3] & 0x80000000u) != 0;
			byte scale = (byte)((bits[3] >> 16) & 0x7F);
			writer.Write((short)0);
			writer.Write(scale);
			writer.Write(num ? ((byte)0x80) : ((byte)0));
			// The high word goes first, then low and middle, so low and middle together form the
			// little-endian UInt64 that ReadValue expects. For -1.5m this writes 0, 1, 0x80, 0,
			// 15, 0.
			writer.Write(bits[2]);
			writer.Write(bits[0]);
			writer.Write(bits[1]);
		}
	}

	private sealed partial class UIntSerializer : PropertyCodec<uint>
	{
		/// <summary>
		/// Same four-byte layout as UInt32Serializer.
		/// </summary>
		public override uint ReadValue(BinaryReader reader)
		{
			return reader.ReadUInt32();
		}

		public override void WriteValue(BinaryWriter writer, uint value)
		{
			writer.Write(value);
		}
	}

	private sealed class PolymorphicSerializer : PropertyCodec<object>
	{
		/// <summary>
		/// Passed on to the nested codec, so strings inside it use the same code page.
		/// </summary>
		private readonly int codePage;

		public PolymorphicSerializer(ItemKey key, int code_page, bool is_null_terminated)
			: base(key, is_null_terminated)
		{
			codePage = code_page;
		}

		public override object ReadValue(BinaryReader reader)
		{
			// The layout is a UInt16 type code, a UInt16 that is skipped, then the nested value in
			// the layout that code selects. The nested codec is always created with
			// is_null_terminated true. The method returns the loaded codec object itself, not a
			// bare value.
			ItemKey type_code = (ItemKey)reader.ReadUInt16();
			reader.ReadUInt16();
			IEntityGroup value = SerializerFactory2.Current().CreateSerializer(type_code, codePage, true);
			value.Load(reader);
			return value;
		}

		/// <summary>
		/// Expects an IEntityGroup, such as the one ReadValue returns; any other object makes the
		/// cast throw.
		/// </summary>
		public override void WriteValue(BinaryWriter writer, object value)
		{
			((IEntityGroup)value).Save(writer);
		}
	}

	private sealed partial class SingleSerializer : PropertyCodec<float>
	{
		public override float ReadValue(BinaryReader reader)
		{
			return reader.ReadSingle();
		}

		public override void WriteValue(BinaryWriter writer, float value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class BytesSerializer : PropertyCodec<object>
	{
		public override object ReadValue(BinaryReader reader)
		{
			// A negative count passes EnsureAvailable, and ReadBytes then throws. On a stream that
			// cannot seek, a stream that is too short yields a shorter array instead of an
			// exception.
			int count = reader.ReadInt32();
			EnsureAvailable(reader, count);
			return reader.ReadBytes(count);
		}

		/// <summary>
		/// The Int32 length that reading expects is written before the raw bytes; anything
		/// other than a byte array writes nothing.
		/// </summary>
		public override void WriteValue(BinaryWriter writer, object value)
		{
			byte[] array = value as byte[];
			if (array != null)
			{
				writer.Write(array.Length);
				writer.Write(array);
			}
		}
	}

	private sealed partial class Int16Serializer : PropertyCodec<short>
	{
		public override short ReadValue(BinaryReader reader)
		{
			return reader.ReadInt16();
		}

		public override void WriteValue(BinaryWriter writer, short value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class ScaledInt64Serializer : PropertyCodec<long>
	{
		public override long ReadValue(BinaryReader reader)
		{
			// The stored number is ten thousand times the value, and the division truncates toward
			// zero: a stored 25000 reads as 2, and -25000 reads as -2.
			return reader.ReadInt64() / 10000;
		}

		public override void WriteValue(BinaryWriter writer, long value)
		{
			// Writing multiplies back, so 2 writes 20000; the fraction dropped when reading is not
			// restored.
			writer.Write(value * 10000);
		}
	}

	private sealed partial class Int32Serializer : PropertyCodec<int>
	{
		public override int ReadValue(BinaryReader reader)
		{
			// Same layout as IntSerializer, so codes 3 and 22 produce identical bytes.
			return reader.ReadInt32();
		}

		public override void WriteValue(BinaryWriter writer, int value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class NullSerializer : PropertyCodec<object>
	{
		public override object ReadValue(BinaryReader reader)
		{
			// Consumes no bytes and yields null, and writing emits nothing, so code 0 takes no
			// space in the stream.
			return null;
		}

		public override void WriteValue(BinaryWriter writer, object value)
		{
		}
	}

	private sealed partial class DoubleSerializer : PropertyCodec<double>
	{
		public override double ReadValue(BinaryReader reader)
		{
			return reader.ReadDouble();
		}

		public override void WriteValue(BinaryWriter writer, double value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class IntSerializer : PropertyCodec<int>
	{
		public override int ReadValue(BinaryReader reader)
		{
			return reader.ReadInt32();
		}

		public override void WriteValue(BinaryWriter writer, int value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class OADateSerializer : PropertyCodec<DateTime>
	{
		public override DateTime ReadValue(BinaryReader reader)
		{
			// The value is an OLE Automation date stored as a double; its fractional part carries
			// the time of day.
			return DateTime.FromOADate(reader.ReadDouble());
		}

		public override void WriteValue(BinaryWriter writer, DateTime value)
		{
			writer.Write(value.ToOADate());
		}
	}

	private sealed partial class ByteSerializer : PropertyCodec<byte>
	{
		public override byte ReadValue(BinaryReader reader)
		{
			return reader.ReadByte();
		}

		public override void WriteValue(BinaryWriter writer, byte value)
		{
			writer.Write(value);
		}
	}

	private sealed partial class ByteArrayFallbackSerializer : PropertyCodec<object>
	{
		public override object ReadValue(BinaryReader reader)
		{
			// Same layout as BytesSerializer: an Int32 length, then the raw bytes.
			int count = reader.ReadInt32();
			EnsureAvailable(reader, count);
			return reader.ReadBytes(count);
		}

		public override void WriteValue(BinaryWriter writer, object value)
		{
			// As in BytesSerializer, a value that is not a byte array writes nothing, not even a
			// length.
			byte[] array = value as byte[];
			if (array != null)
			{
				writer.Write(array.Length);
				writer.Write(array);
			}
		}
	}

	/// <summary>
	/// Each thread gets its own factory, created the first time that thread calls Current.
	/// </summary>
	private static readonly ThreadLocal<SerializerFactory2> current = new ThreadLocal<SerializerFactory2>(() => new SerializerFactory2());

	/// <summary>
	/// Throws only when the stream can seek and fewer than count bytes remain after the position; a
	/// zero or negative count, or a stream that cannot seek, skips the check. Example: length 100,
	/// position 90 and count 20 throw EndOfStreamException.
	/// </summary>
	private static void EnsureAvailable(BinaryReader reader, long count)
	{
		Stream stream = reader.BaseStream;
		if (count > 0 && stream.CanSeek && count > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
	}

	public static SerializerFactory2 Current()
	{
		return current.Value;
	}

	/// <summary>
	/// Only the low byte of type_code selects the codec; the full code is passed along. Example:
	/// 0x2003 masks to 3 and returns an IntSerializer that carries 0x2003. Codes 8 and 30 share the
	/// code-page string codec, and 65 and 70 share BytesSerializer. A low byte with no case, such
	/// as 1 or 9, throws.
	/// </summary>
	public IEntityGroup CreateSerializer(ItemKey type_code, int code_page, bool is_null_terminated)
	{
		ushort kind = (ushort)((ushort)type_code & 255);
		switch (kind)
		{
		case 0:
			return new NullSerializer(type_code, is_null_terminated);
		case 2:
			return new Int16Serializer(type_code, is_null_terminated);
		case 3:
			return new IntSerializer(type_code, is_null_terminated);
		case 4:
			return new SingleSerializer(type_code, is_null_terminated);
		case 5:
			return new DoubleSerializer(type_code, is_null_terminated);
		case 6:
			return new ScaledInt64Serializer(type_code, is_null_terminated);
		case 7:
			return new OADateSerializer(type_code, is_null_terminated);
		case 8:
		case 30:
			return new EncodedStringSerializer(type_code, code_page, is_null_terminated);
		case 11:
			return new BooleanSerializer(type_code, is_null_terminated);
		case 12:
			return new PolymorphicSerializer(type_code, code_page, is_null_terminated);
		case 14:
			return new DecimalSerializer(type_code, is_null_terminated);
		case 16:
			return new SByteSerializer(type_code, is_null_terminated);
		case 17:
			return new ByteSerializer(type_code, is_null_terminated);
		case 18:
			return new UInt16Serializer(type_code, is_null_terminated);
		case 19:
			return new UIntSerializer(type_code, is_null_terminated);
		case 20:
			return new Int64Serializer(type_code, is_null_terminated);
		case 21:
			return new UInt64Serializer(type_code, is_null_terminated);
		case 22:
			return new Int32Serializer(type_code, is_null_terminated);
		case 23:
			return new UInt32Serializer(type_code, is_null_terminated);
		case 31:
			return new UnicodeStringSerializer(type_code, code_page, is_null_terminated);
		case 64:
			return new DateTimeFileTimeSerializer(type_code, is_null_terminated);
		case 65:
		case 70:
			return new BytesSerializer(type_code, is_null_terminated);
		case 71:
			return new ByteArrayFallbackSerializer(type_code, is_null_terminated);
		default:
			throw new Exception(ResourceStrings2.GetString(-923278304));
		}
	}
}
