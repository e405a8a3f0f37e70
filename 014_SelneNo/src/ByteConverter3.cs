/// <summary>
/// Converts little-endian integers, doubles, strings and bit vectors to and from bytes, and reads
/// or writes them on streams. Fixed-size stream reads make one Read call and throw an
/// ApplicationException when fewer bytes come back. Some integer helpers go through BytesToLong and
/// LongToBytes, and others use BinaryReader, BinaryWriter or shift loops; all of them are
/// little-endian except the two BigEndian helpers. String decoding takes its code pages from
/// ChannelSettings through EscapedTextDecoder, and the settings-aware decoders cut the text at the
/// first NUL. The bit helpers map each byte to eight bits, most significant bit first.
/// </summary>
[Label]
internal static class ByteConverter3
{
	/// <summary>
	/// UTF-16 little-endian encoding used by the DecodeUnicodeString overloads; it is a public
	/// mutable static, so replacing it changes how all of them decode.
	/// </summary>
	public static System.Text.Encoding UnicodeEncoding = System.Text.Encoding.Unicode;

	/// <summary>
	/// Reads size bytes as a little-endian value through BytesToLong and truncates it to int, so
	/// sizes above 4 keep only the low four bytes.
	/// </summary>
	public static int ReadInt32(System.IO.Stream stream, int size)
	{
		var array = new byte[size];
		// Only one Read call is made, so any short return raises the exception, with size in the
		// message.
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringTable.GetString(1522685941), size));
		}
		return (int)BytesToLong(array, 0, size);
	}

	/// <summary>
	/// Writes the low size bytes of value, least significant first; value is sign-extended to long,
	/// so -1 with size 8 writes eight 0xFF bytes.
	/// </summary>
	public static void WriteLong(System.IO.Stream stream, int value, int size)
	{
		var array = LongToBytes(value, size);
		stream.Write(array, 0, size);
	}

	public static short ReadInt162(System.IO.Stream stream, int size)
	{
		var array = new byte[size];
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringTable.GetString(1522685941), size));
		}
		return (short)BytesToLong(array, 0, size);
	}

	public static int BytesToInt32(byte[] data, int offset)
	{
		return (int)BytesToLong(data, offset, 4);
	}

	public static uint BytesToUInt32(byte[] data, int offset)
	{
		return (uint)BytesToLong(data, offset, 4);
	}

	/// <summary>
	/// Builds the value from the last byte of the range backwards, so the first byte is least
	/// significant: 0x34 0x12 with size 2 gives 0x12*256+0x34 = 0x1234. There is no sign extension,
	/// so 0xFF 0xFF 0xFF 0xFF yields 4294967295 until a caller casts it to int.
	/// </summary>
	public static long BytesToLong(byte[] data, int offset, int size)
	{
		long result = 0L;
		for (int i = 0; i < size; i++)
		{
			result = result * 256 + data[offset + size - i - 1];
		}
		return result;
	}

	/// <summary>
	/// Takes the low byte and then shifts right by 8, so 0x1234 with size 3 gives 0x34 0x12 0x00.
	/// Bytes above size are dropped, and a negative value fills extra bytes with 0xFF through the
	/// arithmetic shift.
	/// </summary>
	public static byte[] LongToBytes(long value, int size)
	{
		var array = new byte[size];
		for (int i = 0; i < size; i++)
		{
			array[i] = (byte)value;
			value >>= 8;
		}
		return array;
	}

	public static byte[] ReadBytes(System.IO.Stream stream, int count)
	{
		var array = new byte[count];
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringTable.GetString(1522685941), count));
		}
		return array;
	}

	public static string DecodeString(byte[] data, ChannelSettings settings, CodePage2 codePage)
	{
		return DecodeString(data, 0, data.Length, settings, codePage);
	}

	public static string DecodeString(byte[] data, ChannelSettings settings)
	{
		return DecodeString(data, settings, CodePage2.Default);
	}

	public static string DecodeString(byte[] data, int offset, ChannelSettings settings)
	{
		return DecodeString(data, offset, data.Length - offset, settings, CodePage2.Default);
	}

	/// <summary>
	/// Copies the range, decodes it with the code pages from settings, then cuts the text at the
	/// first NUL. When settings is null, every page is the default and escape handling is on.
	/// </summary>
	public static string DecodeString(byte[] data, int offset, int count, ChannelSettings settings, CodePage2 codePage)
	{
		// Clamps count to the bytes left after offset, so an oversized count reads to the end
		// instead of throwing; length 10, offset 4 and count 20 give 6 bytes.
		count = System.Math.Min(count, data.Length - offset);
		var array = new byte[count];
		System.Array.Copy(data, offset, array, 0, count);
		string text;
		if (settings != null)
		{
			// The caller's codePage goes between the secondary and primary pages taken from
			// settings.
			text = EscapedTextDecoder.DecodeText(array, settings.GetSecondary(), codePage, settings.GetPrimary(), settings.GetOverlay(), settings.GetEnabled());
		}
		else
		{
			text = EscapedTextDecoder.DecodeText(array, CodePage2.Default, CodePage2.Default, CodePage2.Default, default(CharsetId), true);
		}
		// Text after the first NUL, such as padding in a fixed-width field, is discarded.
		int terminator = text.IndexOf('\0');
		if (terminator >= 0)
		{
			text = text.Substring(0, terminator);
		}
		return text;
	}

	/// <summary>
	/// Chooses the encoding with the same settings rules as DecodeString but appends no terminator.
	/// </summary>
	public static byte[] EncodeString(string text, ChannelSettings settings, CodePage2 codePage)
	{
		if (settings != null)
		{
			return EscapedTextDecoder.GetEncoding(settings.GetSecondary(), codePage, settings.GetPrimary(), settings.GetOverlay()).GetBytes(text);
		}
		return EscapedTextDecoder.GetEncoding(CodePage2.Default, CodePage2.Default, CodePage2.Default, default(CharsetId)).GetBytes(text);
	}

	public static string DecodeUnicodeString(byte[] data, int count, ChannelSettings settings)
	{
		return DecodeUnicodeString(data, 0, count, settings);
	}

	/// <summary>
	/// settings is not used; the text is always encoded as UTF-16 little-endian, with no byte order
	/// mark.
	/// </summary>
	public static byte[] EncodeUnicode(string text, ChannelSettings settings)
	{
		return System.Text.Encoding.Unicode.GetBytes(text);
	}

	/// <summary>
	/// count is in characters and is doubled to bytes, so count 5 reads 10 bytes from offset; null
	/// data or a count of zero or less returns null.
	/// </summary>
	public static string DecodeUnicodeString(byte[] data, int offset, int count, ChannelSettings settings)
	{
		if (data != null && count > 0)
		{
			count *= 2;
			string text = UnicodeEncoding.GetString(data, offset, count);
			// Escape handling uses the overlay charset and enabled flag from settings, or a
			// default charset with handling on when settings is null.
			text = EscapedTextDecoder.UnescapeText(text, (settings != null) ? settings.GetOverlay() : default(CharsetId), settings?.GetEnabled() ?? true);
			int terminator = text.IndexOf('\0');
			if (terminator >= 0)
			{
				text = text.Substring(0, terminator);
			}
			return text;
		}
		return null;
	}

	public static string DecodeUnicodeString(byte[] data, ChannelSettings settings)
	{
		// Uses every whole character in data; the integer division drops an odd trailing byte.
		return DecodeUnicodeString(data, 0, data.Length / 2, settings);
	}

	public static string DecodeStringWithEncoding(byte[] data, int offset, System.Text.Encoding encoding)
	{
		// Decodes every byte from offset to the end and keeps the characters before the first NUL.
		char[] chars = encoding.GetChars(data, offset, data.Length - offset);
		encoding.GetString(data, offset, data.Length - offset);
		var stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < chars.Length && chars[i] != 0; i++)
		{
			stringBuilder.Append(chars[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Decodes from offset to the end of data with the encoding looked up by the name of codePage,
	/// stopping at the first NUL character.
	/// </summary>
	public static string DecodeStringByCodePage(byte[] data, int offset, CodePage2 codePage)
	{
		System.Text.Encoding encoding;
		try
		{
			encoding = System.Text.Encoding.GetEncoding(CodePageHelper.GetCodePageName(codePage));
		}
		catch (System.ArgumentException exception)
		{
			// Rethrows a failed lookup with a table message and keeps the original as the inner
			// exception.
			throw new System.ArgumentException(StringTable.GetString(1522685912), exception);
		}
		var chars = encoding.GetChars(data, offset, data.Length - offset);
		var stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < chars.Length && chars[i] != 0; i++)
		{
			stringBuilder.Append(chars[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Maps each byte directly to the char with the same code (0 to 255) and stops at a zero byte
	/// or after count bytes; count is first clamped to the data left after offset.
	/// </summary>
	public static string DecodeAnsiString(byte[] data, int offset, int count)
	{
		var stringBuilder = new System.Text.StringBuilder();
		count = System.Math.Min(count, data.Length - offset);
		for (int i = 0; i < count; i++)
		{
			char character = (char)data[offset + i];
			if (character == '\0')
			{
				break;
			}
			stringBuilder.Append(character);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// count is in characters; there is no bounds check, no NUL trimming and no escape handling, so
	/// a count beyond data makes GetString throw.
	/// </summary>
	public static string DecodeUnicodeString(byte[] data, int count)
	{
		if (data != null)
		{
			count *= 2;
			return UnicodeEncoding.GetString(data, 0, count);
		}
		return null;
	}

	public static string DecodeUnicodeString(byte[] data, int offset, int count)
	{
		// An out-of-range request returns null instead of throwing: offset 2 with count 3 needs 8
		// bytes, so a 7-byte array gives null.
		if (data != null && count > 0 && offset + count * 2 <= data.Length)
		{
			count *= 2;
			return UnicodeEncoding.GetString(data, offset, count);
		}
		return null;
	}

	/// <summary>
	/// count is in bytes here, unlike the UTF-16 overloads, which count characters.
	/// </summary>
	public static string DecodeUtf8String(byte[] data, int offset, int count)
	{
		if (data != null)
		{
			return System.Text.Encoding.UTF8.GetString(data, offset, count);
		}
		return null;
	}

	public static string DecodeUnicodeString(byte[] data)
	{
		if (data != null)
		{
			return UnicodeEncoding.GetString(data);
		}
		return null;
	}

	public static ushort BytesToUInt16(byte[] data, int offset)
	{
		return (ushort)BytesToLong(data, offset, 2);
	}

	public static ushort ReadUInt16(System.IO.Stream stream)
	{
		return BytesToUInt16(ReadBytes(stream, 2), 0);
	}

	/// <summary>
	/// Reads two bytes as a signed little-endian value; the two-byte MemoryStream window throws
	/// when offset+2 passes the end of data.
	/// </summary>
	public static short BytesToInt16(byte[] data, int offset)
	{
		if (data != null)
		{
			using var memoryStream = new System.IO.MemoryStream(data, offset, 2, true);
			using var binaryReader = new System.IO.BinaryReader(memoryStream);
			return binaryReader.ReadInt16();
		}
		return 0;
	}

	/// <summary>
	/// BinaryWriter writes little-endian into the fixed two-byte array, and disposing it inside the
	/// block flushes the value before the array is returned.
	/// </summary>
	public static byte[] Int16ToBytes(short value)
	{
		var array = new byte[2];
		using (var output = new System.IO.MemoryStream(array, true))
		{
			using var binaryWriter = new System.IO.BinaryWriter(output);
			binaryWriter.Write(value);
		}
		return array;
	}

	public static byte[] Int32ToBytes(int value)
	{
		var array = new byte[4];
		using (var output = new System.IO.MemoryStream(array, true))
		{
			using var binaryWriter = new System.IO.BinaryWriter(output);
			binaryWriter.Write(value);
		}
		return array;
	}

	/// <summary>
	/// Reverses two big-endian bytes and reads them little-endian, so 0x12 0x34 give 0x1234.
	/// </summary>
	public static ushort BytesToUInt16BigEndian(byte[] data, int offset)
	{
		var array = new byte[2];
		System.Array.Copy(data, offset, array, 0, 2);
		System.Array.Reverse(array);
		return BytesToUInt16(array, 0);
	}

	public static uint BytesToUInt32BigEndian(byte[] data, int offset)
	{
		var array = new byte[4];
		// When fewer than four bytes remain, they are copied right-aligned so the missing bytes
		// act as leading zeros: 0x12 0x34 at the end of data become 0 0 0x12 0x34, which reverse
		// to 0x1234.
		int count = System.Math.Min(4, data.Length - offset);
		System.Array.Copy(data, offset, array, 4 - count, count);
		System.Array.Reverse(array);
		return BytesToUInt32(array, 0);
	}

	public static double BytesToDouble(byte[] data, int offset)
	{
		if (data != null)
		{
			using var memoryStream = new System.IO.MemoryStream(data, offset, 8, true);
			using var binaryReader = new System.IO.BinaryReader(memoryStream);
			return binaryReader.ReadDouble();
		}
		return 0.0;
	}

	public static byte[] DoubleToBytes(double value)
	{
		using var memoryStream = new System.IO.MemoryStream();
		using var binaryWriter = new System.IO.BinaryWriter(memoryStream);
		binaryWriter.Write(value);
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Puts byte i at bit 8*i. The bytes never overlap, so adding equals OR-ing and the result
	/// matches a little-endian Int64.
	/// </summary>
	public static long ReadInt64(System.IO.Stream stream)
	{
		var array = ReadBytes(stream, 8);
		long result = 0L;
		for (int i = 0; i < 8; i++)
		{
			result += ((long)array[i] << 8 * i);
		}
		return result;
	}

	public static byte[] Int64ToBytes(long value)
	{
		using var memoryStream = new System.IO.MemoryStream();
		using var binaryWriter = new System.IO.BinaryWriter(memoryStream);
		binaryWriter.Write(value);
		binaryWriter.Flush();
		return memoryStream.ToArray();
	}

	public static void WriteInt64(long value, System.IO.Stream stream)
	{
		var array = Int64ToBytes(value);
		stream.Write(array, 0, array.Length);
	}

	public static byte[] UInt64ToBytes(ulong value)
	{
		using var memoryStream = new System.IO.MemoryStream();
		using var binaryWriter = new System.IO.BinaryWriter(memoryStream);
		binaryWriter.Write(value);
		binaryWriter.Flush();
		return memoryStream.ToArray();
	}

	public static void WriteUInt64(ulong value, System.IO.Stream stream)
	{
		var array = UInt64ToBytes(value);
		stream.Write(array, 0, array.Length);
	}

	public static long BytesToInt64(byte[] data, int offset)
	{
		long result = 0L;
		for (int i = 0; i < 8; i++)
		{
			result += ((long)data[offset + i] << 8 * i);
		}
		return result;
	}

	/// <summary>
	/// Reads size bytes little-endian with no sign extension, so 0xFF 0xFF with size 2 gives 65535,
	/// not -1.
	/// </summary>
	public static long BytesToInt64Sized(byte[] data, int offset, int size)
	{
		long result = 0L;
		for (int i = 0; i < size; i++)
		{
			result += ((long)data[offset + i] << 8 * i);
		}
		return result;
	}

	/// <summary>
	/// Reads eight bits from start, and the first bit becomes bit 7: bits 1,0,1,0,0,0,0,1 give
	/// 0xA1.
	/// </summary>
	public static byte BitsToByte(BitVector bits, long start)
	{
		byte result = 0;
		int shift = 7;
		int index = 0;
		while (shift >= 0)
		{
			if (bits[start + index])
			{
				result = (byte)(result | (byte)(1 << shift));
			}
			shift--;
			index++;
		}
		return result;
	}

	public static BitVector ByteToBits(byte value)
	{
		var bits = new BitVector(8L, false);
		int shift = 7;
		int index = 0;
		while (shift >= 0)
		{
			bits[index] = (value & (1 << shift)) != 0;
			shift--;
			index++;
		}
		return bits;
	}

	/// <summary>
	/// Works like BitsToByte but stops at the end of the vector and leaves the remaining low bits
	/// zero, so three bits 1,1,0 give 0xC0.
	/// </summary>
	public static byte BitsToByteBounded(BitVector bits, long start)
	{
		byte result = 0;
		int shift = 7;
		int index = 0;
		while (shift >= 0)
		{
			if (start + index >= bits.GetBitLength())
			{
				break;
			}
			if (bits[start + index])
			{
				result = (byte)(result | (byte)(1 << shift));
			}
			shift--;
			index++;
		}
		return result;
	}

	/// <summary>
	/// Packs count consecutive bytes, moving start 8 bits at a time, with no check against the
	/// vector length.
	/// </summary>
	public static byte[] BitsToBytes(BitVector bits, long start, int count)
	{
		var array = new byte[count];
		for (int i = 0; i < count; i++)
		{
			byte value = BitsToByte(bits, start);
			array[i] = value;
			start += 8L;
		}
		return array;
	}

	public static BitVector BytesToBits(byte[] data)
	{
		var bits = new BitVector((long)data.Length * 8L, false);
		int index = 0;
		for (int i = 0; i < data.Length; i++)
		{
			byte value = data[i];
			for (int shift = 7; shift >= 0; shift--)
			{
				bits[index++] = (value & (1 << shift)) != 0;
			}
		}
		return bits;
	}

	public static byte[] BitsToByteArray(BitVector bits, long start)
	{
		// The byte count comes from the whole vector rounded up, so 10 bits give 2 bytes whatever
		// start is; bytes past the end come out as zero through BitsToByteBounded.
		long byteCount = bits.GetBitLength() / 8;
		if (bits.GetBitLength() % 8 != 0)
		{
			byteCount++;
		}
		var array = new byte[byteCount];
		for (int i = 0; i < byteCount; i++)
		{
			byte value = BitsToByteBounded(bits, start);
			array[i] = value;
			start += 8L;
		}
		return array;
	}

	public static BitVector BytesToBitsRange(byte[] data, int offset, int? count)
	{
		// A null count means data.Length bytes counted from offset, not the bytes that remain
		// after offset.
		if (!count.HasValue)
		{
			count = data.Length;
		}
		// The byte offset and count become a bit index and bit length, so offset 2 and count 3
		// give index 16 and length 24.
		long index = (long)offset * 8L;
		long length = (long)count.Value * 8L;
		return new BitVector(data, index, length, true);
	}

	/// <summary>
	/// Returns true only when both ranges fit inside their arrays and every byte matches. Length
	/// zero returns false, because result starts false and the loop never runs.
	/// </summary>
	public static bool BytesEqualAt(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
	{
		bool result = false;
		if (firstOffset + length <= first.Length && secondOffset + length <= second.Length)
		{
			for (int i = 0; i < length; i++)
			{
				if (first[i + firstOffset] == second[i + secondOffset])
				{
					result = true;
					continue;
				}
				result = false;
				break;
			}
		}
		return result;
	}

	public static string BytesToHexString(byte[] data)
	{
		// BitConverter writes uppercase digit pairs separated by dashes, such as "0A-FF", the
		// layout that HexStringToBytes walks.
		return System.BitConverter.ToString(data);
	}

	public static byte[] HexStringToBytes(string text)
	{
		// Each byte takes three characters (two digits and a dash) except the last one, so a
		// length of 5 gives 2 bytes. Each digit's value is its position in the table string, and
		// the high digit is multiplied by 16 before the low digit is added.
		var array = new byte[(text.Length + 1) / 3];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (byte)(StringTable.GetString(1522685835).IndexOf(text[i * 3]) * 16 + StringTable.GetString(1522685835).IndexOf(text[i * 3 + 1]));
		}
		return array;
	}

	/// <summary>
	/// Copies the whole source from position 0 whatever its current position is, then restores that
	/// position. The source must be seekable, and the destination is written from wherever it
	/// currently stands.
	/// </summary>
	public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
	{
		long position = source.Position;
		source.Position = 0L;
		var array = new byte[32768];
		int count;
		while ((count = source.Read(array, 0, array.Length)) > 0)
		{
			destination.Write(array, 0, count);
		}
		source.Position = position;
	}

	/// <summary>
	/// Returns the bytes from offset up to and including the first run of unitSize zero bytes that
	/// ends on a unit boundary counted from offset, capped at maxCount bytes; if data ends first,
	/// the rest of data is returned.
	/// </summary>
	public static byte[] ReadTerminatedBytes(byte[] data, int offset, int maxCount, int unitSize)
	{
		byte[] array = null;
		bool found = false;
		int remainingZeros = unitSize;
		for (int i = 0; i < maxCount; i++)
		{
			if (i + offset < data.Length)
			{
				if (data[i + offset] == 0)
				{
					remainingZeros--;
				}
				else
				{
					remainingZeros = unitSize;
				}
				// The boundary check stops zeros that straddle two units from matching. With
				// unitSize 2 and data 0x41 0x00 0x00 0x00, the run at indexes 1 and 2 ends at i=2,
				// which is not a boundary, so the match comes at i=3 and 4 bytes are returned.
				if (remainingZeros <= 0 && (i + 1) % unitSize == 0)
				{
					found = true;
				}
			}
			else
			{
				found = true;
				// Steps back to the last real byte, so i+1 is the number of bytes left in data; an
				// offset equal to data.Length gives an empty array.
				i--;
			}
			if (found)
			{
				// True only when offset lies more than one byte past the end, and the method then
				// returns null.
				if (i + offset > data.Length)
				{
					break;
				}
				array = new byte[i + 1];
				System.Array.Copy(data, offset, array, 0, i + 1);
				break;
			}
		}
		if (!found)
		{
			// No terminator was found within maxCount bytes, so exactly maxCount bytes are
			// returned.
			array = new byte[maxCount];
			System.Array.Copy(data, offset, array, 0, maxCount);
		}
		return array;
	}
}
