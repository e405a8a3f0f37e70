/*
 * Reads one tagged element from a stream. A header gives a length and flags, then one kind byte
 * follows, then a body of length minus one bytes. A terminator flag ends reading with null. A
 * short body is accepted only for four fixed-size kinds, and only when exactly that size arrived.
 * The low seven bits of the kind byte select the element class, and kinds not listed fall back to
 * BinaryBlobBase.
 */
using System.IO;

internal sealed class ElementReader
{
	private readonly Stream stream;

	public ElementReader(Stream stream)
	{
		this.stream = stream;
	}

	public BinaryBlobBase ReadElement()
	{
		BinaryStreamUtil.ReadFlags flags;
		uint length = BinaryStreamUtil.ReadHeader(stream, out flags);
		// The terminator test comes before the invalid test, so a header carrying both flags ends
		// reading rather than throwing.
		if ((flags & BinaryStreamUtil.ReadFlags.Terminator) == BinaryStreamUtil.ReadFlags.Terminator)
			return null;
		if ((flags & BinaryStreamUtil.ReadFlags.Invalid) == BinaryStreamUtil.ReadFlags.Invalid)
			throw new IOException(StringTable.GetString(1246068934));

		bool isLocal = (flags & BinaryStreamUtil.ReadFlags.Local) == BinaryStreamUtil.ReadFlags.Local;
		// The length includes the kind byte, so zero cannot hold even that byte.
		if (length < 1u)
			throw new EndOfStreamException(StringTable.GetString(1246068903));

		byte header = BinaryStreamUtil.ReadByte(stream);
		// Body size is length minus the kind byte; for example, a length of 5 gives a 4-byte body.
		byte[] data = new byte[(int)length - 1];
		int read = StreamUtilities.ReadFull(stream, data);
		// The high bit is passed to every element as a flag; the remaining seven bits pick the
		// kind.
		bool isFlagged = (header & 128) != 0;
		BitConfig kind = (BitConfig)(header & 127);

		// Example: an Integer header with length 9 gives an 8-byte buffer; if only 4 bytes arrive,
		// Truncate keeps those 4, and if 6 arrive, it throws.
		if (read != data.Length)
		{
			switch (kind)
			{
				case BitConfig.Integer:
					data = Truncate(data, 4, read, StringTable.GetString(1246068841));
					break;
				case BitConfig.Int64:
					data = Truncate(data, 8, read, StringTable.GetString(1246068811));
					break;
				case BitConfig.Float:
					data = Truncate(data, 4, read, StringTable.GetString(1246068806));
					break;
				case BitConfig.Int32:
					data = Truncate(data, 4, read, StringTable.GetString(1246068762));
					break;
				default:
					// For every other kind, any short read is an error.
					throw new EndOfStreamException(StringTable.GetString(1246070778));
			}
		}

		switch (kind)
		{
			case BitConfig.Integer:
				return new IntegerElement(isFlagged, isLocal, data);
			case BitConfig.FormatHeader:
				return new BinaryFormatHeader(isFlagged, isLocal, data);
			case BitConfig.Float:
				return new FloatElement(isFlagged, isLocal, data);
			case BitConfig.Int32:
				return new Int32Record(isFlagged, isLocal, data);
			case BitConfig.Flags:
				return new FlagRecord(isFlagged, isLocal, data);
			case BitConfig.Boolean:
				return new BooleanOption(isFlagged, isLocal, data);
			case BitConfig.Opaque:
				return new OpaqueElement(isFlagged, isLocal, data);
			case BitConfig.Int64:
				return new Int64Value2(isFlagged, isLocal, data);
			case BitConfig.BytePair:
				return new BytePairRecord(isFlagged, isLocal, data);
			case BitConfig.BitSet:
			case BitConfig.BitSetAlt:
			case BitConfig.BitSetWide:
			case BitConfig.BitSetLarge:
				// The four bit-set kinds share one class, which receives the kind so it can tell
				// them apart.
				return new IntArrayBitSet(kind, isFlagged, isLocal, data);
			case BitConfig.List:
				return new ListElement(isFlagged, isLocal, data);
			case BitConfig.Map:
				return new MapElement(isFlagged, isLocal, data);
			case BitConfig.Array:
				return new ArrayElement(isFlagged, isLocal, data);
			case BitConfig.BinaryText:
				return new BinaryValueText(isFlagged, isLocal, data);
			case BitConfig.Date:
				return new DateElement(isFlagged, isLocal, data);
			case BitConfig.Double:
				return new DoubleElement(isFlagged, isLocal, data);
			case BitConfig.PrefixedString:
				return new PrefixedStringData(isFlagged, isLocal, data);
			case BitConfig.String:
				return new StringElement(isFlagged, isLocal, data);
			case BitConfig.Extended:
				return new ExtendedPacket(isFlagged, isLocal, data);
			case BitConfig.Byte:
				return new ByteRecord(isFlagged, isLocal, data);
			case BitConfig.Payload:
				return new PayloadRecord(isFlagged, isLocal, data);
			default:
				return new BinaryBlobBase(kind, isFlagged, isLocal, data);
		}
	}

	private byte[] Truncate(byte[] data, int expected, int actual, string typeName)
	{
		// Only an exact match with the fixed size is accepted; the buffer is then cut to its first
		// expected bytes.
		if (actual != expected)
			throw new EndOfStreamException(StringTable.GetString(1246070746) + typeName + StringTable.GetString(1246070729));
		return ByteUtil.Copy(data, 0, expected);
	}
}
