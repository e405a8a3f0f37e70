/*
 * Registers binary write and read delegates with SerializerRegistry2 for primitives, string,
 * byte[] and small integer and float geometry types. Each delegate is built once, cached in a
 * static field of PrimitiveSerializers and bound to its Shared instance, so repeated RegisterAll
 * calls pass the same delegate objects. Writers take a boxed value and a BinaryWriter. Readers
 * return a boxed value from a BinaryReader and consume fields in exactly the order their writer
 * emits them. String and byte[] values start with a bool presence flag so that null can
 * round-trip.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal static class PrimitiveSerializerRegistry
{
	public static void RegisterAll()
	{
		// The ?? followed by assignment creates each delegate only on first use and reuses the
		// cached one afterwards, for both the writer and the reader of a type.
		SerializerRegistry2.Register<bool>(
			PrimitiveSerializers.BoolWriter ?? (PrimitiveSerializers.BoolWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteBool)),
			PrimitiveSerializers.BoolReader ?? (PrimitiveSerializers.BoolReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadBool)));
		SerializerRegistry2.Register<char>(
			PrimitiveSerializers.CharWriter ?? (PrimitiveSerializers.CharWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteChar)),
			PrimitiveSerializers.CharReader ?? (PrimitiveSerializers.CharReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadChar)));
		SerializerRegistry2.Register<byte>(
			PrimitiveSerializers.ByteWriter ?? (PrimitiveSerializers.ByteWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteByte)),
			PrimitiveSerializers.ByteReader ?? (PrimitiveSerializers.ByteReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadByte)));
		SerializerRegistry2.Register<sbyte>(
			PrimitiveSerializers.SByteWriter ?? (PrimitiveSerializers.SByteWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteSByte)),
			PrimitiveSerializers.SByteReader ?? (PrimitiveSerializers.SByteReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadSByte)));
		SerializerRegistry2.Register<short>(
			PrimitiveSerializers.Int16Writer ?? (PrimitiveSerializers.Int16Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteInt16)),
			PrimitiveSerializers.Int16Reader ?? (PrimitiveSerializers.Int16Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadInt16)));
		SerializerRegistry2.Register<ushort>(
			PrimitiveSerializers.UInt16Writer ?? (PrimitiveSerializers.UInt16Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteUInt16)),
			PrimitiveSerializers.UInt16Reader ?? (PrimitiveSerializers.UInt16Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadUInt16)));
		SerializerRegistry2.Register<int>(
			PrimitiveSerializers.Int32Writer ?? (PrimitiveSerializers.Int32Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteInt32)),
			PrimitiveSerializers.Int32Reader ?? (PrimitiveSerializers.Int32Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadInt32)));
		SerializerRegistry2.Register<uint>(
			PrimitiveSerializers.UInt32Writer ?? (PrimitiveSerializers.UInt32Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteUInt32)),
			PrimitiveSerializers.UInt32Reader ?? (PrimitiveSerializers.UInt32Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadUInt32)));
		SerializerRegistry2.Register<long>(
			PrimitiveSerializers.Int64Writer ?? (PrimitiveSerializers.Int64Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteInt64)),
			PrimitiveSerializers.Int64Reader ?? (PrimitiveSerializers.Int64Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadInt64)));
		SerializerRegistry2.Register<ulong>(
			PrimitiveSerializers.UInt64Writer ?? (PrimitiveSerializers.UInt64Writer = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteUInt64)),
			PrimitiveSerializers.UInt64Reader ?? (PrimitiveSerializers.UInt64Reader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadUInt64)));
		SerializerRegistry2.Register<float>(
			PrimitiveSerializers.SingleWriter ?? (PrimitiveSerializers.SingleWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteSingle)),
			PrimitiveSerializers.SingleReader ?? (PrimitiveSerializers.SingleReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadSingle)));
		SerializerRegistry2.Register<double>(
			PrimitiveSerializers.DoubleWriter ?? (PrimitiveSerializers.DoubleWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteDouble)),
			PrimitiveSerializers.DoubleReader ?? (PrimitiveSerializers.DoubleReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadDouble)));
		SerializerRegistry2.Register<decimal>(
			PrimitiveSerializers.DecimalWriter ?? (PrimitiveSerializers.DecimalWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteDecimal)),
			PrimitiveSerializers.DecimalReader ?? (PrimitiveSerializers.DecimalReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadDecimal)));
		// Only string and byte[] here accept null, through the presence flag their writers emit.
		SerializerRegistry2.Register<string>(
			PrimitiveSerializers.StringWriter ?? (PrimitiveSerializers.StringWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteString)),
			PrimitiveSerializers.StringReader ?? (PrimitiveSerializers.StringReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadString)));
		SerializerRegistry2.Register<byte[]>(
			PrimitiveSerializers.BytesWriter ?? (PrimitiveSerializers.BytesWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteBytes)),
			PrimitiveSerializers.BytesReader ?? (PrimitiveSerializers.BytesReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadBytes)));
		// The delegate names do not follow the registered types: the IntSize pair serializes
		// PackedPoint, FloatSize serializes ControlPoint, IntPoint serializes DataSource2 and
		// FloatPoint serializes its own type, so look up the method body, not the name.
		SerializerRegistry2.Register<PackedPoint>(
			PrimitiveSerializers.IntSizeWriter ?? (PrimitiveSerializers.IntSizeWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteIntSize)),
			PrimitiveSerializers.IntSizeReader ?? (PrimitiveSerializers.IntSizeReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadIntSize)));
		SerializerRegistry2.Register<ControlPoint>(
			PrimitiveSerializers.FloatSizeWriter ?? (PrimitiveSerializers.FloatSizeWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteFloatSize)),
			PrimitiveSerializers.FloatSizeReader ?? (PrimitiveSerializers.FloatSizeReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadFloatSize)));
		SerializerRegistry2.Register<DataSource2>(
			PrimitiveSerializers.IntPointWriter ?? (PrimitiveSerializers.IntPointWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteIntPoint)),
			PrimitiveSerializers.IntPointReader ?? (PrimitiveSerializers.IntPointReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadIntPoint)));
		SerializerRegistry2.Register<FloatPoint>(
			PrimitiveSerializers.FloatPointWriter ?? (PrimitiveSerializers.FloatPointWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteFloatPoint)),
			PrimitiveSerializers.FloatPointReader ?? (PrimitiveSerializers.FloatPointReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadFloatPoint)));
		// Rectangles are written as four fields, so they take 16 bytes whether the fields are ints
		// or singles.
		SerializerRegistry2.Register<IntRect>(
			PrimitiveSerializers.IntRectWriter ?? (PrimitiveSerializers.IntRectWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteIntRect)),
			PrimitiveSerializers.IntRectReader ?? (PrimitiveSerializers.IntRectReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadIntRect)));
		SerializerRegistry2.Register<FloatRectangle>(
			PrimitiveSerializers.FloatRectWriter ?? (PrimitiveSerializers.FloatRectWriter = new SerializerRegistry2.WriteDelegate(PrimitiveSerializers.Shared.WriteFloatRect)),
			PrimitiveSerializers.FloatRectReader ?? (PrimitiveSerializers.FloatRectReader = new SerializerRegistry2.ReadDelegate(PrimitiveSerializers.Shared.ReadFloatRect)));
	}

	/// <summary>
	/// Holds the instance methods the delegates bind to, plus the static caches that RegisterAll
	/// fills.
	/// </summary>
	[Serializable]
	private sealed class PrimitiveSerializers
	{
		/// <summary>
		/// The single instance every cached delegate targets; the methods keep no state, so one
		/// instance suffices.
		/// </summary>
		public static readonly PrimitiveSerializers Shared = new PrimitiveSerializers();

		/// <summary>
		/// The fields below come in writer/reader pairs, one pair per registered type. Each stays
		/// null until RegisterAll first runs, and is reused after that.
		/// </summary>
		public static SerializerRegistry2.WriteDelegate BoolWriter;

		public static SerializerRegistry2.ReadDelegate BoolReader;

		public static SerializerRegistry2.WriteDelegate CharWriter;

		public static SerializerRegistry2.ReadDelegate CharReader;

		public static SerializerRegistry2.WriteDelegate ByteWriter;

		public static SerializerRegistry2.ReadDelegate ByteReader;

		public static SerializerRegistry2.WriteDelegate SByteWriter;

		public static SerializerRegistry2.ReadDelegate SByteReader;

		public static SerializerRegistry2.WriteDelegate Int16Writer;

		public static SerializerRegistry2.ReadDelegate Int16Reader;

		public static SerializerRegistry2.WriteDelegate UInt16Writer;

		public static SerializerRegistry2.ReadDelegate UInt16Reader;

		public static SerializerRegistry2.WriteDelegate Int32Writer;

		public static SerializerRegistry2.ReadDelegate Int32Reader;

		public static SerializerRegistry2.WriteDelegate UInt32Writer;

		public static SerializerRegistry2.ReadDelegate UInt32Reader;

		public static SerializerRegistry2.WriteDelegate Int64Writer;

		public static SerializerRegistry2.ReadDelegate Int64Reader;

		public static SerializerRegistry2.WriteDelegate UInt64Writer;

		public static SerializerRegistry2.ReadDelegate UInt64Reader;

		public static SerializerRegistry2.WriteDelegate SingleWriter;

		public static SerializerRegistry2.ReadDelegate SingleReader;

		public static SerializerRegistry2.WriteDelegate DoubleWriter;

		public static SerializerRegistry2.ReadDelegate DoubleReader;

		public static SerializerRegistry2.WriteDelegate DecimalWriter;

		public static SerializerRegistry2.ReadDelegate DecimalReader;

		public static SerializerRegistry2.WriteDelegate StringWriter;

		public static SerializerRegistry2.ReadDelegate StringReader;

		public static SerializerRegistry2.WriteDelegate BytesWriter;

		public static SerializerRegistry2.ReadDelegate BytesReader;

		public static SerializerRegistry2.WriteDelegate IntSizeWriter;

		public static SerializerRegistry2.ReadDelegate IntSizeReader;

		public static SerializerRegistry2.WriteDelegate FloatSizeWriter;

		public static SerializerRegistry2.ReadDelegate FloatSizeReader;

		public static SerializerRegistry2.WriteDelegate IntPointWriter;

		public static SerializerRegistry2.ReadDelegate IntPointReader;

		public static SerializerRegistry2.WriteDelegate FloatPointWriter;

		public static SerializerRegistry2.ReadDelegate FloatPointReader;

		public static SerializerRegistry2.WriteDelegate IntRectWriter;

		public static SerializerRegistry2.ReadDelegate IntRectReader;

		public static SerializerRegistry2.WriteDelegate FloatRectWriter;

		public static SerializerRegistry2.ReadDelegate FloatRectReader;

		internal void WriteBool(object value, BinaryWriter writer)
		{
			// The cast unboxes, so the boxed value must be exactly the named type; for example, a
			// boxed int passed here throws InvalidCastException. The same holds for every writer
			// below.
			writer.Write((bool)value);
		}

		internal object ReadBool(BinaryReader reader)
		{
			// One byte; any non-zero byte reads back as true.
			return reader.ReadBoolean();
		}

		internal void WriteChar(object value, BinaryWriter writer)
		{
			// How many bytes a char takes depends on the writer's encoding, so the reader must use
			// a matching encoding.
			writer.Write((char)value);
		}

		internal object ReadChar(BinaryReader reader)
		{
			return reader.ReadChar();
		}

		internal void WriteByte(object value, BinaryWriter writer)
		{
			writer.Write((byte)value);
		}

		internal object ReadByte(BinaryReader reader)
		{
			return reader.ReadByte();
		}

		internal void WriteSByte(object value, BinaryWriter writer)
		{
			writer.Write((sbyte)value);
		}

		internal object ReadSByte(BinaryReader reader)
		{
			return reader.ReadSByte();
		}

		internal void WriteInt16(object value, BinaryWriter writer)
		{
			// Two bytes, little-endian.
			writer.Write((short)value);
		}

		internal object ReadInt16(BinaryReader reader)
		{
			return reader.ReadInt16();
		}

		internal void WriteUInt16(object value, BinaryWriter writer)
		{
			writer.Write((ushort)value);
		}

		internal object ReadUInt16(BinaryReader reader)
		{
			return reader.ReadUInt16();
		}

		internal void WriteInt32(object value, BinaryWriter writer)
		{
			// Four bytes, little-endian; ReadInt32 must consume the same four.
			writer.Write((int)value);
		}

		internal object ReadInt32(BinaryReader reader)
		{
			return reader.ReadInt32();
		}

		internal void WriteUInt32(object value, BinaryWriter writer)
		{
			writer.Write((uint)value);
		}

		internal object ReadUInt32(BinaryReader reader)
		{
			return reader.ReadUInt32();
		}

		internal void WriteInt64(object value, BinaryWriter writer)
		{
			// Eight bytes, little-endian.
			writer.Write((long)value);
		}

		internal object ReadInt64(BinaryReader reader)
		{
			return reader.ReadInt64();
		}

		internal void WriteUInt64(object value, BinaryWriter writer)
		{
			writer.Write((ulong)value);
		}

		internal object ReadUInt64(BinaryReader reader)
		{
			return reader.ReadUInt64();
		}

		internal void WriteSingle(object value, BinaryWriter writer)
		{
			// Four-byte IEEE single; NaN and infinities round-trip as bit patterns.
			writer.Write((float)value);
		}

		internal object ReadSingle(BinaryReader reader)
		{
			return reader.ReadSingle();
		}

		internal void WriteDouble(object value, BinaryWriter writer)
		{
			writer.Write((double)value);
		}

		internal object ReadDouble(BinaryReader reader)
		{
			return reader.ReadDouble();
		}

		internal void WriteDecimal(object value, BinaryWriter writer)
		{
			// Decimal takes 16 bytes.
			writer.Write((decimal)value);
		}

		internal object ReadDecimal(BinaryReader reader)
		{
			return reader.ReadDecimal();
		}

		internal void WriteString(object value, BinaryWriter writer)
		{
			// A null string is written as a single false byte and nothing else.
			if (value == null)
			{
				writer.Write(false);
				return;
			}
			writer.Write(true);
			// After the true flag, BinaryWriter writes the string with a 7-bit encoded length
			// prefix followed by its encoded bytes.
			writer.Write((string)value);
		}

		internal object ReadString(BinaryReader reader)
		{
			// The flag must be read first; without it, the length prefix would be taken as the
			// presence byte.
			if (!reader.ReadBoolean())
			{
				return null;
			}
			return reader.ReadString();
		}

		internal void WriteBytes(object value, BinaryWriter writer)
		{
			// A null array, like a null string, is written as a single false byte.
			if (value == null)
			{
				writer.Write(false);
				return;
			}
			writer.Write(true);
			byte[] array = (byte[])value;
			// BinaryWriter.Write(byte[]) writes only the raw bytes, so the Int32 length must come
			// first for the reader to know how many to take. Example: {7, 8} is written as 01,
			// then 02 00 00 00, then 07 08.
			writer.Write(array.Length);
			writer.Write(array);
		}

		internal object ReadBytes(BinaryReader reader)
		{
			if (!reader.ReadBoolean())
			{
				return null;
			}
			// A negative length read here makes ReadBytes throw ArgumentOutOfRangeException.
			int count = reader.ReadInt32();
			// Near the end of the stream ReadBytes can return fewer than count bytes without
			// throwing.
			return reader.ReadBytes(count);
		}

		internal void WriteIntSize(object value, BinaryWriter writer)
		{
			// Two values, X then Y. The reader expects two Int32s, so GetX and GetY must each
			// write four bytes for the round trip to line up.
			PackedPoint point = (PackedPoint)value;
			writer.Write(point.GetX());
			writer.Write(point.GetY());
		}

		internal object ReadIntSize(BinaryReader reader)
		{
			int x = reader.ReadInt32();
			int y = reader.ReadInt32();
			// Rebuilt from x and y in the same order they were written.
			return new PackedPoint(x, y);
		}

		internal void WriteFloatSize(object value, BinaryWriter writer)
		{
			// Two values, X then Y, which the reader takes back as two singles.
			ControlPoint point = (ControlPoint)value;
			writer.Write(point.GetX());
			writer.Write(point.GetY());
		}

		internal object ReadFloatSize(BinaryReader reader)
		{
			float x = reader.ReadSingle();
			float y = reader.ReadSingle();
			return new ControlPoint(x, y);
		}

		internal void WriteIntPoint(object value, BinaryWriter writer)
		{
			// Writes width then height, which ReadIntPoint reads as two Int32s.
			DataSource2 size = (DataSource2)value;
			writer.Write(size.GetWidth());
			writer.Write(size.GetHeight());
		}

		internal object ReadIntPoint(BinaryReader reader)
		{
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();
			return new DataSource2(width, height);
		}

		internal void WriteFloatPoint(object value, BinaryWriter writer)
		{
			// Writes width then height, which ReadFloatPoint reads as two singles.
			FloatPoint size = (FloatPoint)value;
			writer.Write(size.GetWidth());
			writer.Write(size.GetHeight());
		}

		internal object ReadFloatPoint(BinaryReader reader)
		{
			float width = reader.ReadSingle();
			float height = reader.ReadSingle();
			return new FloatPoint(width, height);
		}

		internal void WriteIntRect(object value, BinaryWriter writer)
		{
			IntRect rect = (IntRect)value;
			// Field order is left, top, width, height. The reader passes them to the constructor
			// in that same order, so reordering either side breaks the round trip.
			writer.Write(rect.GetLeft());
			writer.Write(rect.GetTop());
			writer.Write(rect.GetWidth());
			writer.Write(rect.GetHeight());
		}

		internal object ReadIntRect(BinaryReader reader)
		{
			// Reads the four Int32s in the writer's order.
			int left = reader.ReadInt32();
			int top = reader.ReadInt32();
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();
			return new IntRect(left, top, width, height);
		}

		internal void WriteFloatRect(object value, BinaryWriter writer)
		{
			FloatRectangle rect = (FloatRectangle)value;
			// Same four-field layout as the integer rectangle, with singles in place of ints.
			writer.Write(rect.GetLeft());
			writer.Write(rect.GetTop());
			writer.Write(rect.GetWidth());
			writer.Write(rect.GetHeight());
		}

		internal object ReadFloatRect(BinaryReader reader)
		{
			// Reads the four singles in the writer's order.
			float left = reader.ReadSingle();
			float top = reader.ReadSingle();
			float width = reader.ReadSingle();
			float height = reader.ReadSingle();
			return new FloatRectangle(left, top, width, height);
		}
	}
}
