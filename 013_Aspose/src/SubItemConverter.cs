/*
 * Converts between DataRecord and DocumentNode in both directions. When SubItemFilter.v accepts
 * the record's d() value, the inline format is used; otherwise the data passes through
 * RecordCompressor.
 */
using System;
using System.Text;

static class SubItemConverter
{
	public static DocumentNode ConvertToEntry(DataRecord p)
	{
		if (p == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423347));
		}
		if (!SubItemFilter.v(p.d()))
		{
			return DecodeCompressed(p);
		}
		return DecodeInline(p);
	}

	public static DataRecord ConvertToRecord(DocumentNode p)
	{
		if (p == null)
		{
			throw new ArgumentNullException(StringTable.d(2013423334));
		}
		if (!SubItemFilter.v(p.d()))
		{
			return EncodeCompressed(p);
		}
		return EncodeInline(p);
	}

	private static DocumentNode DecodeInline(DataRecord p)
	{
		// The first byte holds the UTF-8 byte count of the text that follows it.
		byte b = p.ngb()[0];
		string value = Encoding.UTF8.GetString(p.ngb(), 1, b);
		DocumentNode node = new DocumentNode();
		node.d(p.d());
		node.d(value);
		return node;
	}

	private static DocumentNode DecodeCompressed(DataRecord p)
	{
		DocumentNode node = new DocumentNode();
		node.d(p.d());
		node.d(p.nga());
		node.d(RecordCompressor.d(p.ngb()));
		return node;
	}

	private static DataRecord EncodeInline(DocumentNode p)
	{
		// Text over 255 UTF-8 bytes is cut at a whole character to fit the one-byte length prefix.
		byte[] bytes = Encoding.UTF8.GetBytes(p.niy());
		byte b = (byte) Math.Min(bytes.Length, 255);
		// Bytes of the form 10xxxxxx continue a character. If a three-byte character starts at
		// byte 254, byte 255 is a continuation, so b drops to 254 and the copy ends before that
		// character.
		while (b < bytes.Length && (bytes[b] & 0xC0) == 0x80)
		{
			b--;
		}
		// One length byte, the text, and six trailing bytes that stay zero.
		byte[] array = new byte[b + 1 + 6];
		array[0] = b;
		Array.Copy(bytes, 0, array, 1, b);
		return new DataRecord(p.d(), string.Empty, array);
	}

	private static DataRecord EncodeCompressed(DocumentNode p)
	{
		return new DataRecord(p.d(), p.niy(), RecordCompressor.d(p.niz()));
	}
}
