/// <summary>
/// Registers with SerializerLookup.v one write delegate and one read delegate per type. Each writer
/// casts the boxed value to its type before writing, and each reader consumes the same fields in
/// the same order, so the two in a pair must change together. string and byte[] carry a presence
/// flag so null survives, and geometry types are written field by field with no header.
/// </summary>
internal static class SerializerRegistry
{
	public static void RegisterSerializers()
	{
		// The cast picks the writer overload, and the reader must use the matching read call; a
		// mismatch shifts every later field.
		SerializerLookup.v<bool>((value, writer) => writer.Write((bool)value), reader => reader.ReadBoolean());
		SerializerLookup.v<char>((value, writer) => writer.Write((char)value), reader => reader.ReadChar());
		SerializerLookup.v<byte>((value, writer) => writer.Write((byte)value), reader => reader.ReadByte());
		SerializerLookup.v<sbyte>((value, writer) => writer.Write((sbyte)value), reader => reader.ReadSByte());
		SerializerLookup.v<short>((value, writer) => writer.Write((short)value), reader => reader.ReadInt16());
		SerializerLookup.v<ushort>((value, writer) => writer.Write((ushort)value), reader => reader.ReadUInt16());
		SerializerLookup.v<int>((value, writer) => writer.Write((int)value), reader => reader.ReadInt32());
		SerializerLookup.v<uint>((value, writer) => writer.Write((uint)value), reader => reader.ReadUInt32());
		SerializerLookup.v<long>((value, writer) => writer.Write((long)value), reader => reader.ReadInt64());
		SerializerLookup.v<ulong>((value, writer) => writer.Write((ulong)value), reader => reader.ReadUInt64());
		SerializerLookup.v<float>((value, writer) => writer.Write((float)value), reader => reader.ReadSingle());
		SerializerLookup.v<double>((value, writer) => writer.Write((double)value), reader => reader.ReadDouble());
		SerializerLookup.v<decimal>((value, writer) => writer.Write((decimal)value), reader => reader.ReadDecimal());
		// A false flag alone stands for null; otherwise true is written before the text, and the
		// reader returns null without reading text when the flag is false.
		SerializerLookup.v<string>(
			(value, writer) =>
			{
				if (value == null)
				{
					writer.Write(false);
					return;
				}
				writer.Write(true);
				writer.Write((string)value);
			},
			reader =>
			{
				if (!reader.ReadBoolean())
				{
					return null;
				}
				return reader.ReadString();
			});
		// The layout is flag, Int32 length, then the bytes; the reader uses the length to know how
		// many bytes to read, e.g. a three-byte array gives length 3.
		SerializerLookup.v<byte[]>(
			(value, writer) =>
			{
				if (value == null)
				{
					writer.Write(false);
					return;
				}
				writer.Write(true);
				byte[] bytes = (byte[])value;
				writer.Write(bytes.Length);
				writer.Write(bytes);
			},
			reader =>
			{
				if (!reader.ReadBoolean())
				{
					return null;
				}
				int length = reader.ReadInt32();
				return reader.ReadBytes(length);
			});
		// Written as the values of GetX and v(), read back as two Int32 values and passed to the
		// constructor in that order.
		SerializerLookup.v<Extent>(
			(value, writer) =>
			{
				Extent extent = (Extent)value;
				writer.Write(extent.GetX());
				writer.Write(extent.v());
			},
			reader =>
			{
				int first = reader.ReadInt32();
				int second = reader.ReadInt32();
				return new Extent(first, second);
			});
		// Offset and FloatPoint use two Single values and GridPoint two Int32 values, each in x
		// then y order.
		SerializerLookup.v<Offset>(
			(value, writer) =>
			{
				Offset offset = (Offset)value;
				writer.Write(offset.GetX());
				writer.Write(offset.GetY());
			},
			reader =>
			{
				float x = reader.ReadSingle();
				float y = reader.ReadSingle();
				return new Offset(x, y);
			});
		SerializerLookup.v<GridPoint>(
			(value, writer) =>
			{
				GridPoint point = (GridPoint)value;
				writer.Write(point.GetX());
				writer.Write(point.GetY());
			},
			reader =>
			{
				int x = reader.ReadInt32();
				int y = reader.ReadInt32();
				return new GridPoint(x, y);
			});
		SerializerLookup.v<FloatPoint>(
			(value, writer) =>
			{
				FloatPoint point = (FloatPoint)value;
				writer.Write(point.GetX());
				writer.Write(point.v());
			},
			reader =>
			{
				float x = reader.ReadSingle();
				float y = reader.ReadSingle();
				return new FloatPoint(x, y);
			});
		// Four Int32 values in the order GetLeft, GetTop, c(), t(), matching the constructor's
		// argument order on read.
		SerializerLookup.v<ImageRegion>(
			(value, writer) =>
			{
				ImageRegion region = (ImageRegion)value;
				writer.Write(region.GetLeft());
				writer.Write(region.GetTop());
				writer.Write(region.c());
				writer.Write(region.t());
			},
			reader =>
			{
				int first = reader.ReadInt32();
				int second = reader.ReadInt32();
				int third = reader.ReadInt32();
				int fourth = reader.ReadInt32();
				return new ImageRegion(first, second, third, fourth);
			});
		// Same four-field layout as ImageRegion but with Single values, from imx(), ina(), c() and
		// t().
		SerializerLookup.v<FloatRect>(
			(value, writer) =>
			{
				FloatRect rect = (FloatRect)value;
				writer.Write(rect.imx());
				writer.Write(rect.ina());
				writer.Write(rect.c());
				writer.Write(rect.t());
			},
			reader =>
			{
				float first = reader.ReadSingle();
				float second = reader.ReadSingle();
				float third = reader.ReadSingle();
				float fourth = reader.ReadSingle();
				return new FloatRect(first, second, third, fourth);
			});
	}
}
