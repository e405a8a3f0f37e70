/// <summary>
/// Converts between raw bytes and numbers, strings and bit sequences for binary format readers and
/// writers. Stream reads go through a fixed-length read that throws when fewer bytes arrive than
/// asked for. The integer helpers build on one accumulator, ReadBigEndianInteger, which treats the
/// first byte as least significant; ReadUInt16BigEndian and ReadUInt32BigEndian reverse their bytes
/// before handing them to it. Several string decoders cut the text at the first NUL character and
/// take code-page and palette settings from a SurfaceState, falling back to CodePage.Default when
/// it is null. The bit helpers map each byte to eight bits, most significant bit first.
/// </summary>
[Tag]
internal static class BinaryConverter
{
	/// <summary>
	/// Used by the UTF-16 helpers below; Encoding.Unicode is UTF-16 with the low byte of each code
	/// unit first.
	/// </summary>
	public static System.Text.Encoding UnicodeEncoding = System.Text.Encoding.Unicode;

	/// <summary>
	/// Reads exactly num bytes and combines them with the first byte as least significant. If a
	/// single Read returns fewer bytes, it throws rather than returning a partial value.
	/// </summary>
	public static int ReadInt32(System.IO.Stream stream, int num)
	{
		byte[] array = new byte[num];
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringDecoder.DecodeString(312936009), num));
		}
		return (int)ReadBigEndianInteger(array, 0, num);
	}

	/// <summary>
	/// Writes the low num2 bytes of num, least significant first; num 0x0102 with num2 3 writes 02
	/// 01 00.
	/// </summary>
	public static void WriteInteger(System.IO.Stream stream, int num, int num2)
	{
		byte[] buffer = ToLittleEndianBytes(num, num2);
		stream.Write(buffer, 0, num2);
	}

	/// <summary>
	/// Same as ReadInt32, but the unchecked cast to short keeps only the low 16 bits.
	/// </summary>
	public static short ReadInt162(System.IO.Stream stream, int num)
	{
		byte[] array = new byte[num];
		if (stream.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringDecoder.DecodeString(312936009), num));
		}
		return (short)ReadBigEndianInteger(array, 0, num);
	}

	public static int ReadInt32FromBytes(byte[] array, int num)
	{
		return (int)ReadBigEndianInteger(array, num, 4);
	}

	public static uint ReadUInt32FromBytes(byte[] array, int num)
	{
		return (uint)ReadBigEndianInteger(array, num, 4);
	}

	/// <summary>
	/// Accumulates from the last byte back to the first, so data[start] ends up least significant.
	/// For bytes 01 02 with numOfBytes 2, the loop gives 2, then 2*256+1 = 513 (0x0201).
	/// </summary>
	public static long ReadBigEndianInteger(byte[] data, int start, int numOfBytes)
	{
		long num = 0L;
		for (int i = 0; i < numOfBytes; i++)
		{
			num = num * 256 + data[start + numOfBytes - i - 1];
		}
		return num;
	}

	/// <summary>
	/// Emits the lowest byte first and shifts right by 8 each pass. The arithmetic shift keeps a
	/// negative value's sign bits, so -1 with byteCount 3 gives FF FF FF; higher bytes are dropped.
	/// </summary>
	public static byte[] ToLittleEndianBytes(long value, int byteCount)
	{
		byte[] array = new byte[byteCount];
		for (int i = 0; i < byteCount; i++)
		{
			array[i] = (byte)value;
			value >>= 8;
		}
		return array;
	}

	/// <summary>
	/// Shared by ReadUInt16 and ReadInt64; one Read call must return all num bytes or an
	/// ApplicationException is thrown.
	/// </summary>
	public static byte[] ReadBytes(System.IO.Stream s, int num)
	{
		byte[] array = new byte[num];
		if (s.Read(array, 0, array.Length) != array.Length)
		{
			throw new System.ApplicationException(string.Format(StringDecoder.DecodeString(312936009), num));
		}
		return array;
	}

	public static string DecodeString(byte[] array, SurfaceState encoding, CodePage encodingByte)
	{
		return DecodeStringSegment(array, 0, array.Length, encoding, encodingByte);
	}

	public static string DecodeStringDefault(byte[] array, SurfaceState encoding)
	{
		return DecodeString(array, encoding, CodePage.Default);
	}

	public static string DecodeStringAt(byte[] data, int start, SurfaceState encoding)
	{
		return DecodeStringSegment(data, start, data.Length - start, encoding, CodePage.Default);
	}

	/// <summary>
	/// Clamps length to the bytes left after start, decodes a copy of that slice through
	/// TextEncodingHelper, then drops everything from the first NUL. With no SurfaceState, every
	/// code page is CodePage.Default, the palette is the default CharsetCode and the enabled flag
	/// is true.
	/// </summary>
	public static string DecodeStringSegment(byte[] data, int start, int length, SurfaceState encoding, CodePage encodingByte)
	{
		length = System.Math.Min(length, data.Length - start);
		byte[] array = new byte[length];
		System.Array.Copy(data, start, array, 0, length);
		string text;
		if (encoding != null)
		{
			text = TextEncodingHelper.DecodeBytesWithEncoding(array, encoding.GetInputSurface(), encodingByte, encoding.GetOutputSurface(), encoding.GetPalette(), encoding.IsEnabledState());
		}
		else
		{
			text = TextEncodingHelper.DecodeBytesWithEncoding(array, CodePage.Default, CodePage.Default, CodePage.Default, default(CharsetCode), true);
		}
		int num = text.IndexOf('\0');
		if (num >= 0)
		{
			text = text.Substring(0, num);
		}
		return text;
	}

	/// <summary>
	/// Builds the encoding from the SurfaceState's input surface, encodingByte, output surface and
	/// palette, or all defaults when it is null; GetBytes appends no terminator.
	/// </summary>
	public static byte[] EncodeString(string str, SurfaceState encoding, CodePage encodingByte)
	{
		if (encoding != null)
		{
			return TextEncodingHelper.GetEncoding(encoding.GetInputSurface(), encodingByte, encoding.GetOutputSurface(), encoding.GetPalette()).GetBytes(str);
		}
		return TextEncodingHelper.GetEncoding(CodePage.Default, CodePage.Default, CodePage.Default, default(CharsetCode)).GetBytes(str);
	}

	/// <summary>
	/// length counts UTF-16 code units, not bytes, read from offset 0.
	/// </summary>
	public static string DecodeFixedString(byte[] array, int length, SurfaceState encoding)
	{
		return DecodeUnicodeSegment(array, 0, length, encoding);
	}

	public static byte[] EncodeUnicodeString(string text, SurfaceState encoding)
	{
		return System.Text.Encoding.Unicode.GetBytes(text);
	}

	/// <summary>
	/// unitLength counts UTF-16 code units and is doubled into bytes, so 5 units read 10 bytes from
	/// start. The text then goes through UnescapeString with the palette and enabled flag (or the
	/// default CharsetCode and true) and is cut at the first NUL. A null array or a count of zero
	/// or less returns null, not an empty string.
	/// </summary>
	public static string DecodeUnicodeSegment(byte[] array, int start, int unitLength, SurfaceState encoding)
	{
		if (array != null && unitLength > 0)
		{
			unitLength *= 2;
			string text = UnicodeEncoding.GetString(array, start, unitLength);
			text = TextEncodingHelper.UnescapeString(text, (encoding != null) ? encoding.GetPalette() : default(CharsetCode), (encoding != null) ? encoding.IsEnabledState() : true);
			int num = text.IndexOf('\0');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			return text;
		}
		return null;
	}

	/// <summary>
	/// Integer division ignores an odd trailing byte.
	/// </summary>
	public static string DecodeUnicodeString(byte[] array, SurfaceState encoding)
	{
		return DecodeUnicodeSegment(array, 0, array.Length / 2, encoding);
	}

	/// <summary>
	/// Decodes from start to the array's end and keeps characters up to, but not including, the
	/// first NUL.
	/// </summary>
	public static string DecodeWithEncoding(byte[] data, int start, System.Text.Encoding encoding)
	{
		char[] chars = encoding.GetChars(data, start, data.Length - start);
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < chars.Length && chars[i] != 0; i++)
		{
			stringBuilder.Append(chars[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Resolves a .NET encoding by the name CodePageInfo gives for encodingByte. An unknown name
	/// surfaces as a new ArgumentException that keeps the original as its inner exception.
	/// </summary>
	public static string DecodeWithCodePage(byte[] data, int start, CodePage encodingByte)
	{
		System.Text.Encoding encoding;
		try
		{
			encoding = System.Text.Encoding.GetEncoding(CodePageInfo.GetCodePageName(encodingByte));
		}
		catch (System.ArgumentException ex)
		{
			throw new System.ArgumentException(StringDecoder.DecodeString(312936058), ex);
		}
		char[] chars = encoding.GetChars(data, start, data.Length - start);
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < chars.Length && chars[i] != 0; i++)
		{
			stringBuilder.Append(chars[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Maps each byte straight to the char with the same code, 0 to 255, with no code-page lookup.
	/// Stops at the first zero byte or after length bytes, clamped to the array's end.
	/// </summary>
	public static string DecodeAnsiString(byte[] data, int start, int length)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		length = System.Math.Min(length, data.Length - start);
		for (int i = 0; i < length; i++)
		{
			char c = (char)data[start + i];
			if (c == '\0')
			{
				break;
			}
			stringBuilder.Append(c);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// length counts characters and is doubled to bytes; a span past the array makes GetString
	/// throw, whereas DecodeUnicodeCharsChecked returns null.
	/// </summary>
	public static string DecodeUnicodeChars(byte[] arr, int length)
	{
		if (arr != null)
		{
			length *= 2;
			return UnicodeEncoding.GetString(arr, 0, length);
		}
		return null;
	}

	/// <summary>
	/// Returns null instead of throwing when the span does not fit: start 2 and count 3 need 8
	/// bytes, so a 7-byte array gives null.
	/// </summary>
	public static string DecodeUnicodeCharsChecked(byte[] array, int start, int count)
	{
		if (array != null && count > 0 && start + count * 2 <= array.Length)
		{
			count *= 2;
			return UnicodeEncoding.GetString(array, start, count);
		}
		return null;
	}

	/// <summary>
	/// Decodes exactly count bytes and, unlike the segment decoders, keeps any NUL characters.
	/// </summary>
	public static string DecodeUtf8String(byte[] array, int start, int count)
	{
		if (array != null)
		{
			return System.Text.Encoding.UTF8.GetString(array, start, count);
		}
		return null;
	}

	public static string DecodeUnicodeAll(byte[] arr)
	{
		if (arr != null)
		{
			return UnicodeEncoding.GetString(arr);
		}
		return null;
	}

	public static ushort ReadUInt16FromBytes(byte[] data, int start)
	{
		return (ushort)ReadBigEndianInteger(data, start, 2);
	}

	public static ushort ReadUInt16(System.IO.Stream stream)
	{
		return ReadUInt16FromBytes(ReadBytes(stream, 2), 0);
	}

	/// <summary>
	/// BinaryReader reads little-endian, so data[start] is the low byte. Null data yields 0; a
	/// range past the end makes the MemoryStream constructor throw.
	/// </summary>
	public static short ReadInt16FromBytes(byte[] data, int start)
	{
		if (data != null)
		{
			using System.IO.MemoryStream input = new System.IO.MemoryStream(data, start, 2, writable: true);
			return new System.IO.BinaryReader(input).ReadInt16();
		}
		return 0;
	}

	/// <summary>
	/// BinaryWriter writes little-endian straight into the fixed array; GetBytesFromInt32 does the
	/// same with four bytes.
	/// </summary>
	public static byte[] GetBytesFromInt16(short num)
	{
		byte[] array = new byte[2];
		using System.IO.MemoryStream output = new System.IO.MemoryStream(array, writable: true);
		new System.IO.BinaryWriter(output).Write(num);
		return array;
	}

	public static byte[] GetBytesFromInt32(int num)
	{
		byte[] array = new byte[4];
		using System.IO.MemoryStream output = new System.IO.MemoryStream(array, writable: true);
		new System.IO.BinaryWriter(output).Write(num);
		return array;
	}

	/// <summary>
	/// Reversing before the low-byte-first read makes data[start] the high byte: 12 34 yields
	/// 0x1234.
	/// </summary>
	public static ushort ReadUInt16BigEndian(byte[] data, int start)
	{
		byte[] array = new byte[2];
		for (int i = 0; i < 2; i++)
		{
			array[i] = data[start + i];
		}
		System.Array.Reverse(array);
		return ReadUInt16FromBytes(array, 0);
	}

	/// <summary>
	/// Fewer than four remaining bytes are right-aligned behind zeros before the reverse, so they
	/// become the low-order bytes. Remaining AB CD become 00 00 AB CD, reversed to CD AB 00 00,
	/// read as 0x0000ABCD. A start at or past the end copies nothing and returns 0.
	/// </summary>
	public static uint ReadUInt32BigEndian(byte[] data, int start)
	{
		byte[] array = new byte[4];
		int count = System.Math.Min(4, data.Length - start);
		int num = 4 - count;
		for (int i = 0; i < count; i++)
		{
			array[num + i] = data[start + i];
		}
		System.Array.Reverse(array);
		return ReadUInt32FromBytes(array, 0);
	}

	/// <summary>
	/// Eight bytes as an IEEE 754 double, low byte first; null data yields 0.0.
	/// </summary>
	public static double ReadDoubleFromBytes(byte[] data, int start)
	{
		if (data != null)
		{
			using System.IO.MemoryStream input = new System.IO.MemoryStream(data, start, 8, writable: true);
			return new System.IO.BinaryReader(input).ReadDouble();
		}
		return 0.0;
	}

	public static byte[] GetBytesFromDouble(double d)
	{
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		new System.IO.BinaryWriter(memoryStream).Write(d);
		return memoryStream.ToArray();
	}

	/// <summary>
	/// The first byte is least significant; shifting the eighth byte into bits 56 to 63 lets a set
	/// top bit give a negative value.
	/// </summary>
	public static long ReadInt64(System.IO.Stream stream)
	{
		byte[] data = ReadBytes(stream, 8);
		long num = 0L;
		for (int i = 0; i < 8; i++)
		{
			num += (long)data[i] << 8 * i;
		}
		return num;
	}

	/// <summary>
	/// Produces eight bytes low byte first, the layout ReadInt64 and ReadInt64FromBytes read back.
	/// </summary>
	public static byte[] GetBytesFromInt64(long num)
	{
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		using System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream);
		binaryWriter.Write(num);
		binaryWriter.Flush();
		return memoryStream.ToArray();
	}

	public static void WriteInt64(long num, System.IO.Stream stream)
	{
		byte[] array = GetBytesFromInt64(num);
		stream.Write(array, 0, array.Length);
	}

	public static byte[] GetBytesFromUInt64(ulong num)
	{
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		using System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream);
		binaryWriter.Write(num);
		binaryWriter.Flush();
		return memoryStream.ToArray();
	}

	public static void WriteUInt64(ulong num, System.IO.Stream stream)
	{
		byte[] array = GetBytesFromUInt64(num);
		stream.Write(array, 0, array.Length);
	}

	public static long ReadInt64FromBytes(byte[] data, int start)
	{
		long num = 0L;
		for (int i = 0; i < 8; i++)
		{
			num += (long)data[start + i] << 8 * i;
		}
		return num;
	}

	/// <summary>
	/// Generalises ReadInt64FromBytes to count bytes; 34 12 with count 2 gives 0x1234.
	/// </summary>
	public static long ReadLittleEndianInteger(byte[] data, int start, int count)
	{
		long num = 0L;
		for (int i = 0; i < count; i++)
		{
			num += (long)data[start + i] << 8 * i;
		}
		return num;
	}

	/// <summary>
	/// Bit i becomes the most significant bit and bit i+7 the least, so bits 1,0,0,0,0,0,0,1 give
	/// 0x81.
	/// </summary>
	public static byte PackBitsToByte(BitStream bits, long i)
	{
		int num = 7;
		int num2 = 0;
		byte b = 0;
		while (num >= 0)
		{
			if (bits[i + num2])
			{
				b |= (byte)(1 << num);
			}
			num--;
			num2++;
		}
		return b;
	}

	/// <summary>
	/// Inverse of PackBitsToByte: bits[0] receives the top bit, so 0x81 unpacks to 1,0,0,0,0,0,0,1.
	/// </summary>
	public static BitStream UnpackByteToBits(byte b)
	{
		BitStream bits = new BitStream(8L, false);
		int num = 7;
		int num2 = 0;
		while (num >= 0)
		{
			bits[num2] = (b & (1 << num)) != 0;
			num--;
			num2++;
		}
		return bits;
	}

	/// <summary>
	/// Stops at the stream's bit length and leaves the remaining low bits zero: three remaining
	/// bits 1,1,1 give 0xE0.
	/// </summary>
	public static byte PackBitsToByteBounded(BitStream bits, long i)
	{
		int num = 7;
		int num2 = 0;
		byte b = 0;
		while (num >= 0)
		{
			if (i + num2 >= bits.GetBitLength())
			{
				break;
			}
			if (bits[i + num2])
			{
				b |= (byte)(1 << num);
			}
			num--;
			num2++;
		}
		return b;
	}

	/// <summary>
	/// Packs consecutive bytes starting at bit i, advancing eight bits per byte.
	/// </summary>
	public static byte[] PackBitsToBytes(BitStream bits, long i, int numOfBytes)
	{
		byte[] array = new byte[numOfBytes];
		for (int i2 = 0; i2 < numOfBytes; i2++)
		{
			byte b = PackBitsToByte(bits, i);
			array[i2] = b;
			i += 8L;
		}
		return array;
	}

	public static BitStream UnpackBytesToBits(byte[] bytes)
	{
		BitStream bits = new BitStream((long)(bytes.Length * 8), false);
		int num = 0;
		for (int i = 0; i < bytes.Length; i++)
		{
			byte b = bytes[i];
			for (int num2 = 7; num2 >= 0; num2--)
			{
				bits[num++] = (b & (1 << num2)) != 0;
			}
		}
		return bits;
	}

	public static byte[] PackBitsToByteArray(BitStream bits, long i)
	{
		// The byte count is the ceiling of the total bit length over 8, whatever i is. With i at
		// 0, 12 bits give 2 bytes, and the second holds bits 8 to 11 in its top four positions.
		long num = bits.GetBitLength() / 8;
		if (bits.GetBitLength() % 8 != 0)
		{
			num++;
		}
		byte[] array = new byte[num];
		for (int i2 = 0; i2 < num; i2++)
		{
			byte b = PackBitsToByteBounded(bits, i);
			array[i2] = b;
			i += 8L;
		}
		return array;
	}

	/// <summary>
	/// Turns byte units into bits for the BitStream constructor. A null length means the whole
	/// source length, not the bytes after index: index 2 on a 10-byte array passes offset 16 and
	/// length 80.
	/// </summary>
	public static BitStream CreateBitSequence(byte[] source, int index, int? length)
	{
		if (!length.HasValue)
		{
			length = source.Length;
		}
		long index2 = index * 8L;
		long length2 = length.Value * 8L;
		return new BitStream(source, index2, length2, true);
	}

	/// <summary>
	/// True only when every compared pair matches; a range that overruns either array, or a
	/// patternLength of zero, gives false.
	/// </summary>
	public static bool MatchBytes(byte[] dataArray, int dataArrayStart, byte[] pattern, int patternStart, int patternLength)
	{
		bool result = false;
		if (dataArrayStart + patternLength <= dataArray.Length && patternStart + patternLength <= pattern.Length)
		{
			for (int i = 0; i < patternLength; i++)
			{
				if (dataArray[i + dataArrayStart] == pattern[i + patternStart])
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

	/// <summary>
	/// BitConverter gives uppercase pairs joined by hyphens, such as 01-AB.
	/// </summary>
	public static string ToHexString(byte[] data)
	{
		return System.BitConverter.ToString(data);
	}

	/// <summary>
	/// Expects ToHexString's layout of two digits plus one separator per byte, so n characters hold
	/// (n+1)/3 bytes and 01-AB yields two. A digit's value is its position in the decoded lookup
	/// string: high digit times 16 plus low digit. The separator is never inspected.
	/// </summary>
	public static byte[] FromHexString(string str)
	{
		byte[] array = new byte[(str.Length + 1) / 3];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (byte)(StringDecoder.DecodeString(312936907).IndexOf(str[i * 3]) * 16 + StringDecoder.DecodeString(312936907).IndexOf(str[i * 3 + 1]));
		}
		return array;
	}

	/// <summary>
	/// Copies the whole source from position 0 in 32 KB chunks, then restores the source's
	/// position; setting Position needs a seekable source.
	/// </summary>
	public static void CopyStreamContent(System.IO.Stream stream, System.IO.Stream stream2)
	{
		long position = stream.Position;
		stream.Position = 0L;
		byte[] array = new byte[32768];
		int count;
		while ((count = stream.Read(array, 0, array.Length)) > 0)
		{
			stream2.Write(array, 0, count);
		}
		stream.Position = position;
	}

	/// <summary>
	/// Scans up to maxLength bytes from startIndex for at least nonNullLengthToSkip zeros in a row
	/// ending on a multiple of that count from startIndex. Returns the bytes up to and including
	/// that run. With 2 and 41 00 42 00 00 00, the run first qualifies at the sixth byte, so all
	/// six come back. Running off the array returns what remains.
	/// </summary>
	public static byte[] TrimTrailingZeros(byte[] byteArray, int startIndex, int maxLength, int nonNullLengthToSkip)
	{
		byte[] array = null;
		bool flag = false;
		// Drops with each zero byte and resets on any other byte, so it reaches zero after
		// nonNullLengthToSkip zeros in a row.
		int num = nonNullLengthToSkip;
		for (int i = 0; i < maxLength; i++)
		{
			if (i + startIndex < byteArray.Length)
			{
				if (byteArray[i + startIndex] == 0)
				{
					num--;
				}
				else
				{
					num = nonNullLengthToSkip;
				}
				if (num <= 0 && (i + 1) % nonNullLengthToSkip == 0)
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
				// Steps back to the last byte inside the array so the copy takes exactly the bytes
				// that exist.
				i--;
			}
			if (flag)
			{
				if (i + startIndex <= byteArray.Length)
				{
					array = new byte[i + 1];
					System.Array.Copy(byteArray, startIndex, array, 0, i + 1);
				}
				break;
			}
		}
		// Reached only when all maxLength bytes lay inside the array and no qualifying run was
		// found, so the whole window is copied.
		if (!flag)
		{
			array = new byte[maxLength];
			System.Array.Copy(byteArray, startIndex, array, 0, maxLength);
		}
		return array;
	}
}
