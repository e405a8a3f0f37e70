using System;
using System.Text;
using ZenviNor;

/// <summary>
/// Set of helpful methods for reading and writing stream data.
/// </summary>
[StringValue]
internal sealed class PsdStreamHelper
{
    private static readonly Encoding Encoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073));

    /// <summary>
    /// Reads larger than this many bytes are collected in chunks of this size, so a bad length
    /// fails on a short read before the whole buffer is reserved.
    /// </summary>
    private const int ReadChunkSize = 1 << 20;

	/// <summary>
	/// Validates the length of a short string.
	/// </summary>
	/// <param name="name">The string to validate.</param>
	/// <exception cref="ZenviNor.CadExceptions.ImageFormats.PsdImageException">The string is longer than 255 characters.</exception>
	public static void ValidateShortString(string name)
	{
		if (name == null)
		{
			return;
		}

		// A null name passes; only names over 255 characters are rejected.
		if (name.Length > 255)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(string.Format(ResourceStrings2.GetString(-923771967), 255));
		}
	}

	/// <returns>A size of the block byte array. It includes 4 bytes for the length field.</returns>

	public static int MeasureUnicodeString(string blockData)
	{
		// The 4 bytes count the length field, so a null string measures 4.
		int result = 4;

		if (blockData != null)
		{
			result += EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)).GetByteCount(blockData);
		}

		return result;
	}

	/// <summary>
	/// Reads bytes.
	/// </summary>
	/// <param name="length">The number of bytes to read.</param>
    /// <returns>Array of bytes.</returns>
	/// <exception cref="ArgumentNullException">Stream is null.</exception>
	public static byte[] ReadExactBytes(StreamContainer stream, long length)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923771972));
		}

		// Negative lengths and lengths over the array limit are rejected before any buffer is
		// allocated.
		CheckAllocationSize(length);

		if (length <= ReadChunkSize)
		{
			var result = new byte[length];
			if (stream.Read(result) != length)
			{
	            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
			}
			return result;
		}

		using (var collected = new System.IO.MemoryStream())
		{
			var chunk = new byte[ReadChunkSize];
			long remaining = length;
			while (remaining > 0)
			{
				// The last chunk shrinks to the remainder, so exactly length bytes are read; e.g.
				// 2.5 MiB reads as 1 MiB, 1 MiB, then 0.5 MiB.
				if (remaining < chunk.Length)
				{
					chunk = new byte[remaining];
				}

				// A short read anywhere throws instead of returning partial data.
				if (stream.Read(chunk) != chunk.Length)
				{
					throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
				}

				collected.Write(chunk, 0, chunk.Length);
				remaining -= chunk.Length;
			}
			return collected.ToArray();
		}
	}

	public static string DecodeBytes(byte[] sourceArray, int startIndex, int count)
	{
        return Encoding.GetString(sourceArray, startIndex, count);
	}

	/// <summary>
	/// Writes a string as a sequence of bytes.
	/// It is padded by space characters (0x20) if its length is less than <paramref name="paddedLength"/>.
	/// </summary>
	/// <param name="value">The value to write.</param>
	/// <param name="paddedLength">Length of a string as a sequence of bytes.</param>
	/// <remarks>The string is not null-terminated.</remarks>
	public static void WriteFixedString(StreamContainer stream, string value, int paddedLength)
	{
		// Only the first paddedLength characters are copied; the rest of the block is filled with
		// spaces.
		int minLength = Math.Min(value == null ? 0 : value.Length, paddedLength);
		var block = new byte[paddedLength];
		// A null or empty value leaves the block all zero bytes rather than spaces.
		if (!string.IsNullOrEmpty(value))
		{
            byte[] bytes = Encoding.GetBytes(value);
			for (int i = 0; i < paddedLength; i++)
			{
				byte ch = i < minLength ? bytes[i] : (byte)0x20;
				block[i] = ch;
			}
		}
		stream.Write(block);
	}

	/// <returns>The string read from a sequence of bytes.</returns>
	/// <param name="length">The number of bytes to read.</param>
	public static string ReadFixedString(StreamContainer stream, int length)
	{
		var data = new byte[length];
		if (stream.Read(data) != length)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
		}
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(data, 0, length);
	}

	/// <returns>The pascal string.</returns>
    public static string ReadPascalString(StreamContainer stream)
	{
		int length = stream.ReadByte();
		if (length < 0)
		{
			throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
		}

		int paddedLength = length;
		// The length byte plus the text is padded to a multiple of 4; e.g. length 5 gives 6 bytes
		// of data, and 1 + 6 = 7 rounds up to 8, so 7 bytes are read after the length byte.
		int mod4 = (length + 1) % 4;
		if (mod4 != 0)
		{
			paddedLength += 4 - mod4;
		}

		var buffer = new byte[paddedLength];
		if (stream.Read(buffer) != paddedLength)
		{
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
		}

		// Only the first length bytes are decoded; the padding bytes are consumed but dropped.
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(buffer, 0, length);
	}

	/// <summary>
	/// Loads a pascal string padded to an even total size.
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="stream">Stream.</param>
    public static string ReadPaddedUnicodeString(StreamContainer stream)
	{
		string name = ReadPascalStringRaw(stream);
		// With an even text length the length byte plus text is odd, so one padding byte is
		// skipped to keep the total even.
		if (name.Length % 2 == 0)
		{
			//skip paccing byte
			int nullByte = stream.ReadByte();
		}
		return name;
	}

	/// <summary>
	/// Loads the pascal string.
	/// </summary>
	/// <returns>The pascal string.</returns>
	/// <param name="stream">Stream.</param>
    public static string ReadPascalStringRaw(StreamContainer stream)
	{
		int length = stream.ReadByte();
		if (length < 0)
		{
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
		}

		var name = new byte[length];
		if (stream.Read(name) != length)
		{
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
		}

        return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(name, 0, length);
	}

	/// <summary>
	/// Computes a size of a pascal string.
	/// </summary>
	/// <returns>Pascal string size.</returns>
	/// <param name="data">A string.</param>
	/// <remarks>This size includes 1 byte for the length field.</remarks>
	public static int GetPascalStringSize(string data)
	{
		// This counts characters, not encoded bytes, and does not apply the 255 limit used when
		// writing.
		int result = 1 + data.Length;
		return result;
	}

	/// <returns>A total number of bytes written to an output stream.</returns>
	/// <param name="data">
	/// A string to write.
	/// The size of its bytes is limited to 255.
	/// </param>
	public static int WritePascalString(StreamContainer stream, string data)
	{
		if (data == null)
		{
			data = string.Empty;
		}

        var bytes = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetBytes(data);
		// Longer text is cut to 255 bytes so the length fits in one byte.
		var length = Math.Min(255, bytes.Length);

		stream.WriteByte((byte)length);
		stream.Write(bytes, 0, length);

		// The return value includes the length byte.
		return length + 1;
	}

	/// <returns>A total number of bytes written to an output stream.</returns>
	/// <param name="data">
	/// A byte array to write.
	/// The size of the array is limited to 255 bytes.
	/// </param>
	public static int WritePascalBytes(StreamContainer stream, byte[] data)
	{
		if (data == null)
		{
			data = new byte[0];
		}

		// Only the first 255 bytes are written, so the count fits in the length byte.
		var length = Math.Min(255, data.Length);

		stream.WriteByte((byte)length);
		stream.Write(data, 0, length);

		return length + 1;
	}

	/// <returns>A block preceded by its length in BigEndian order.</returns>
	public static byte[] ReadLengthPrefixedBlock(StreamContainer stream, out bool isEmpty)
	{
		byte[] data = ReadExactBytes(stream, 4);
		int length = BigEndianConverter.ReadInt32BigEndian(data, 0);
		isEmpty = length == 0;

		// A zero length is still followed by 4 bytes, which are read and returned as the data.
		if (isEmpty)
		{
			data = ReadExactBytes(stream, 4);
		}
		else
		{
			data = ReadExactBytes(stream, length);
		}

		return data;
	}

	/// <returns>A block preceded by its length in BigEndian order.</returns>
	public static byte[] ReadLengthPrefixedBytes(StreamContainer stream)
	{
		bool isEmpty;
		byte[] data = ReadExactBytes(stream, 4);
		int length = BigEndianConverter.ReadInt32BigEndian(data, 0);
		isEmpty = length == 0;

		if (isEmpty)
		{
			data = ReadExactBytes(stream, 4);
		}
		else
		{
			data = ReadExactBytes(stream, length);
		}

		return data;
	}

	/// <returns>The length-prefixed string.</returns>
	public static string ReadLengthPrefixedString(StreamContainer stream)
	{
		var buffer = ReadLengthPrefixedBytes(stream);
        return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(buffer, 0, buffer.Length);
    }

    public static string ReadSwappedUnicodeStream(StreamContainer stream)
    {
        // The prefix counts UTF-16 code units, so twice as many bytes follow.
        var length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4), 0);
        var data = PsdStreamHelper.ReadExactBytes(stream, (long)length * 2);

        // Each pair of bytes is swapped to turn big-endian units into the little-endian order the
        // decoder expects.
        for (int i = 0; i < length; i++)
        {
            var temp = data[i * 2];
            data[i * 2] = data[i * 2 + 1];
            data[i * 2 + 1] = temp;
        }

        return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)).GetString(data, 0, data.Length);
    }

    /// <returns>The unicode string.</returns>
    public static string ReadSwappedUnicodeAt(byte[] sourceArray, int startIndex)
    {
        var length = BigEndianConverter.ReadInt32BigEndian(sourceArray, startIndex);
        // The declared length must fit in the array after the 4-byte prefix; e.g. a 12-byte array
        // from index 0 allows at most 4 characters.
        if (length < 0 || (long)length * 2 > (long)sourceArray.Length - startIndex - 4)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923682778));
        }
        var data = new byte[length * 2];

        Array.Copy(sourceArray, startIndex + 4, data, 0, data.Length);

        for (int i = 0; i < length; i++)
        {
            var temp = data[i * 2];
            data[i * 2] = data[i * 2 + 1];
            data[i * 2 + 1] = temp;
        }

		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)).GetString(data, 0, data.Length);
    }

	/// <returns>The string preceded by a two-byte length.</returns>
	public static string ReadCountedStringAt(byte[] sourceArray, int startIndex)
    {
        var data = new byte[BigEndianConverter.ReadInt16BigEndian(sourceArray, startIndex)];

		Array.Copy(sourceArray, startIndex + 2, data, 0, data.Length);

		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(data, 0, data.Length);
    }

	/// <returns>The unicode string.</returns>
	public static string ReadSwappedUnicode(byte[] sourceArray)
	{
		byte[] bytes = sourceArray;

		var parsedBytes = PsdStreamHelper.ReadSwappedUnicodeAt(bytes, 0);
		
        return parsedBytes;
	}

	/// <summary>
	/// Validates length of a container.
	/// </summary>
	public static void CheckAllocationSize(long length)
	{
		if (length < 0)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923772031));
		}

		// This limit matches the largest byte array the runtime allows.
		if (length > 2147483591)
		{
			throw new OutOfMemoryException(ResourceStrings2.GetString(-923772047));
		}
	}

	/// <summary>
	/// Computes a size of a row in a data block.
	/// </summary>
	/// <returns>The line length.</returns>
	/// <param name="imageSize">A size of an image.</param>
	/// <param name="depth">Depth of the image.</param>
	public static int ComputeScanlineBytes(Size imageSize, int depth)
	{
		if (depth == 1)
		{
			// One-bit rows pack 8 pixels per byte, rounded up; e.g. width 10 gives 2 bytes.
			return (imageSize.Width + 7) / 8;
		}
		return imageSize.Width * GetBytesPerPixel(depth);
	}

	/// <summary>
	/// Returns number of bytes per color component.
	/// </summary>
	public static int GetBytesPerPixel(int colorDepth)
	{
		if (colorDepth <= 8)
		{
			if (colorDepth == 1 || colorDepth == 8)
			{
				return 1;
			}
		}
		else
		{
			switch (colorDepth)
			{
				case 16:
					return 2;
				case 24:
					return 3;
				case 32:
					return 4;
			}
		}
		// Only depths 1, 8, 16, 24 and 32 are accepted.
		throw new ArgumentException(ResourceStrings2.GetString(-923772119));
	}

	/// <summary>
	/// Converts string to bytes (UTF16).
	/// </summary>
	public static byte[] EncodeUtf16BigEndian(string str)
	{
		var buffer = new byte[str.Length * 2];
		// The whole string is encoded at once and each unit's two bytes are swapped to give
		// big-endian order.
		var temp = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320622)).GetBytes(str);
		for (int i = 0; i < str.Length; i++)
		{
			buffer[i * 2] = temp[i * 2 + 1];
			buffer[i * 2 + 1] = temp[i * 2];
		}
		return buffer;
	}

	/// <summary>
	/// Converts string to bytes (UTF16).
	/// </summary>
	public static byte[] EncodeLengthPrefixedUnicode(string str)
	{
		if (str == null)
		{
			str = string.Empty;
		}

		var stringBytes = EncodeUtf16BigEndian(str);
		// Odd-length strings get 2 extra zero bytes at the end of the buffer, after the text.
		byte[] nullTeminator = ((str.Length % 2) == 0) ? new byte[0] : new byte[2];

		var buffer = new byte[4 + stringBytes.Length + nullTeminator.Length];
		// The prefix holds the character count, not the byte count.
		Buffer.BlockCopy(BigEndianConverter.Int32ToBigEndianBytes(str.Length), 0, buffer, 0, 4);
		Buffer.BlockCopy(stringBytes, 0, buffer, 4, stringBytes.Length);

		return buffer;
	}

	/// <summary>
	/// Converts string to bytes (UTF16) preceded by a byte order mark.
	/// </summary>
	public static byte[] EncodeUnicodeWithBom(string str)
	{
		var stringBytes = EncodeUtf16BigEndian(str);
		var buffer = new byte[stringBytes.Length + 2];

		// The big-endian byte order mark comes first.
		buffer[0] = (byte)0xfe;
		buffer[1] = (byte)0xff;

		Array.Copy(stringBytes, 0, buffer, 2, stringBytes.Length);

		return buffer;
	}

	/// <summary>
	/// Saves Unicode string in Ps format.
	/// </summary>
	/// <param name="stream">Stream.</param>
	/// <param name="data">String data.</param>
	public static void WriteLengthPrefixedUnicode(StreamContainer stream, string data)
	{
		if (data == null)
		{
			data = string.Empty;
		}

		// The count is in characters; the bytes that follow are two per character, big-endian.
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(data.Length));

		var buffer = EncodeUtf16BigEndian(data);
		stream.Write(buffer);
	}

	/// <summary>
	/// Clamps value into given range.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="min">Minimum value.</param>
	/// <param name="max">Maximum value.</param>
	/// <returns>Clamped value.</returns>
	public static double ClampValue(double value, double min, double max)
	{
		return Math.Min(Math.Max(value, min), max);
	}
		
	/// <returns>The byte array.</returns>
	/// <param name="dataString">String.</param>
	public static byte[] EncodeText(string dataString)
	{
		if (dataString == null)
		{
			dataString = string.Empty;
		}
		return EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetBytes(dataString);
	}

	internal static long ReadSizedInteger(StreamContainer stream, int lengthType)
	{
		// Type 2 reads an 8-byte value and type 1 a 4-byte value; any other type throws.
		if (lengthType == 2)
		{
			return BigEndianConverter.ReadInt64BigEndian(ReadExactBytes(stream, 8), 0);
		}
        else if (lengthType == 1)
        {
            return BigEndianConverter.ReadInt32BigEndian(ReadExactBytes(stream, 4), 0);
        }
        else
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923366600));
        }
	}
}
