/*
 * Provides big-endian binary I/O helpers for image resources, plus a boolean resource body, two
 * metafile record handlers, a device-independent bitmap serializer, a lazily read stream value and
 * a clipped raster region. PsdIoHelpers is stateless: its read methods pull exact byte counts from
 * a StreamContainer and throw PsdImageException on short reads, and its writers produce the
 * matching layouts. The WMF classes each cast the incoming WmfObject to one concrete record type
 * and reject anything else. DeferredValue shares one BinaryReader's stream and restores its
 * position after every read or write.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using Newtonsoft.Json;

/// <summary>
/// Static string, block and size helpers. Each property re-resolves its encoding on every access,
/// while the field resolves its encoding once.
/// </summary>
[Tag]
internal sealed class PsdIoHelpers
{
	private static readonly Encoding Encoding = EncodingHelper.GetEncodingByName("iso-8859-1");

	private static Encoding Preferred => EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312475699));

	private static Encoding EncodingUnicode => EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312959960));

	/// <summary>
	///  Asserts the layer name value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <exception cref="PsdImageException">Name is too long. Max supported constant length - {MaxConstantLength}.</exception>
	public static void ValidateShortString(string value)
	{
		// A null value passes, because the lifted comparison null > 255 is false.
		if (value?.Length > 255)
			throw new PsdImageException(string.Format("Name is too long. Max supported constant length - {0}.", 255));
	}

	/// <summary>
	/// Computes the size of the Unicode string.
	/// </summary>
	/// <param name="value">The value.</param>
	public static int GetUnicodeStringSize(string value)
	{
		// The 4 bytes hold the count prefix that WriteSwappedUnicodeString writes. A null value
		// still costs 4.
		var result = 4;
		if (value != null)
		{
			result += EncodingUnicode.GetByteCount(value);
		}

		return result;
	}

	/// <summary>
	/// Reads the block.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="length">The length.</param>
	/// <exception cref="System.ArgumentNullException">container</exception>
	/// <exception cref="PsdImageException">Can't read block.</exception>
	public static byte[] ReadBytes(StreamContainer container, long length)
	{
		if (container == null)
			throw new ArgumentNullException("container");

		// Negative or oversized lengths throw before anything is allocated.
		ValidateAllocationSize(length);

		// Blocks up to 1 MiB are read in one call. Larger blocks are gathered in 1,048,576-byte
		// chunks, so a corrupt huge length fails at the first short read instead of after
		// allocating the whole size up front.
		const int chunkSize = 0x100000;
		if (length <= chunkSize)
		{
			var block = new byte[length];
			if (container.Read(block) != length)
				throw new PsdImageException("Can't read block.");

			return block;
		}

		using (var collected = new MemoryStream())
		{
			var buffer = new byte[chunkSize];
			var remaining = length;
			while (remaining > 0)
			{
				var count = (int)Math.Min(remaining, chunkSize);
				// Only the last chunk can be smaller. For 2,500,000 bytes, two full chunks are
				// read, then a new 402,848-byte buffer.
				if (count != buffer.Length)
					buffer = new byte[count];

				if (container.Read(buffer) != count)
					throw new PsdImageException("Can't read block.");

				collected.Write(buffer, 0, count);
				remaining -= count;
			}

			return collected.ToArray();
		}
	}

	/// <summary>
	/// Reads the fixed ASCII string.
	/// </summary>
	/// <param name="block">The block.</param>
	/// <param name="start">The start.</param>
	/// <param name="count">The count.</param>
	public static string DecodeString(byte[] block, int start, int count)
	{
		var result = Encoding.GetString(block, start, count);

		return result;
	}

	/// <summary>
	/// Writes the fixed ASCII string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="value">The value.</param>
	/// <param name="length">The length.</param>
	public static void WriteFixedString(StreamContainer container, string value, int length)
	{
		// Bytes past the value are padded with spaces, and longer values are cut to length. A null
		// or empty value leaves the block all zero bytes instead of spaces.
		var valueLength = value == null ? 0 : Math.Min(value.Length, length);
		var block = new byte[length];
		if (!string.IsNullOrEmpty(value))
		{
			var valueBytes = Encoding.GetBytes(value);
			for (var i = 0; i < length; i++)
			{
				var textByte = i < valueLength ? valueBytes[i] : (byte)' ';
				block[i] = textByte;
			}
		}

		container.Write(block);
	}

	/// <summary>
	/// Reads the fixed length string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="length">The length.</param>
	/// <exception cref="PsdImageException">Can't read block.</exception>
	public static string ReadString(StreamContainer container, int length)
	{
		var block = new byte[length];
		if (container.Read(block) != length)
			throw new PsdImageException("Can't read block.");

		return Preferred.GetString(block, 0, length);
	}

	/// <summary>
	/// Reads the pascal string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <exception cref="PsdImageException"></exception>
	public static string ReadPaddedPascalString(StreamContainer container)
	{
		var length = container.ReadByte();
		if (length < 0)
			throw new PsdImageException("Can't read block.");

		// The length byte and the text are padded together to a multiple of 4. For length 5, 6 % 4
		// = 2, so 7 bytes are read (8 in total). For length 0, 3 padding bytes are read. Only the
		// first length bytes are decoded.
		var padLength = length;
		if ((length + 1) % 4 != 0)
			padLength += 4 - ((length + 1) % 4);

		var block = new byte[padLength];
		if (container.Read(block) != padLength)
			throw new PsdImageException("Can't read block.");

		return Preferred.GetString(block, 0, length);
	}

	/// <summary>
	/// Reads the pascal string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <exception cref="PsdImageException"></exception>
	public static string ReadNullPaddedString(StreamContainer container)
	{
		var result = ReadPascalString(container);
		// The pad byte is chosen by the decoded character count, and its value is discarded.
		if (result.Length % 2 != 0)
		{
			container.ReadByte();
		}

		return result;
	}

	/// <summary>
	/// Reads the pascal string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <exception cref="PsdImageException"></exception>
	public static string ReadPascalString(StreamContainer container)
	{
		var length = container.ReadByte();
		if (length < 0)
			throw new PsdImageException("Can't read block.");

		var block = new byte[length];
		if (container.Read(block) != length)
			throw new PsdImageException("Can't read block.");

		return Preferred.GetString(block, 0, length);
	}

	/// <summary>
	/// Computes the size of the constant pascal string.
	/// </summary>
	/// <param name="value">The value.</param>
	public static int GetPascalStringSize(string value)
	{
		// One length byte plus the character count, so "abc" gives 4.
		var result = 1 + value.Length;
		return result;
	}

	/// <summary>
	/// Writes the constant pascal string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="value">The value.</param>
	public static int WritePascalString(StreamContainer container, string value)
	{
		if (value == null)
			value = string.Empty;

		var bytes = Preferred.GetBytes(value);
		// The length must fit in one byte, so text beyond 255 bytes is silently dropped. The
		// return value is the number of bytes written, including the length byte.
		var length = Math.Min(255, bytes.Length);
		container.WriteByte((byte)length);
		container.Write(bytes, 0, length);
		return length + 1;
	}

	/// <summary>
	/// Writes the constant pascal string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="value">The value.</param>
	public static int WritePascalString(StreamContainer container, byte[] value)
	{
		if (value == null)
			value = new byte[0];

		var length = Math.Min(255, value.Length);
		container.WriteByte((byte)length);
		container.Write(value, 0, length);
		return length + 1;
	}

	/// <summary>
	/// Reads the length-prefixed block.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="b">Set to <c>true</c> when the stored length is zero.</param>
	public static byte[] ReadLengthPrefixedBlock(StreamContainer container, out bool b)
	{
		var lenBytes = ReadBytes(container, 4L);
		var length = ByteOrderConverter.ReadInt32BigEndian(lenBytes, 0);
		// A stored length of zero does not yield an empty block. The next 4 bytes are read and
		// returned instead, and b reports that this happened.
		b = length == 0;
		if (b)
		{
			lenBytes = ReadBytes(container, 4L);
		}
		else
		{
			lenBytes = ReadBytes(container, length);
		}

		return lenBytes;
	}

	/// <summary>
	/// Same layout as the overload above, without reporting the zero-length case.
	/// </summary>
	public static byte[] ReadLengthPrefixedBlock(StreamContainer container)
	{
		var lenBytes = ReadBytes(container, 4L);
		var length = ByteOrderConverter.ReadInt32BigEndian(lenBytes, 0);
		if (length == 0)
		{
			lenBytes = ReadBytes(container, 4L);
		}
		else
		{
			lenBytes = ReadBytes(container, length);
		}

		return lenBytes;
	}

	/// <summary>
	/// Reads the length-prefixed block as a string.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <returns>The string.</returns>
	public static string ReadBlockAsString(StreamContainer container)
	{
		var lenBytes = ReadLengthPrefixedBlock(container);
		return Preferred.GetString(lenBytes, 0, lenBytes.Length);
	}

	public static string ReadSwappedUnicodeString(StreamContainer container)
	{
		var countBytes = ReadBytes(container, 4L);
		var count = ByteOrderConverter.ReadInt32BigEndian(countBytes, 0);
		// The count is in characters, 2 bytes each. A negative count makes ReadBytes throw through
		// ValidateAllocationSize.
		var bytes = ReadBytes(container, count * 2L);
		// Swaps every byte pair so the stream's big-endian order matches what EncodingUnicode
		// decodes.
		for (var i = 0; i < count; i++)
		{
			var tmp = bytes[i * 2];
			bytes[i * 2] = bytes[i * 2 + 1];
			bytes[i * 2 + 1] = tmp;
		}

		return EncodingUnicode.GetString(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Reads the UTF-16 string.
	/// </summary>
	/// <param name="source"></param>
	/// <param name="startIndex"></param>
	/// <returns></returns>
	public static string ReadSwappedUnicodeAt(byte[] source, int startIndex)
	{
		var count = ByteOrderConverter.ReadInt32BigEndian(source, startIndex);
		// The bound is computed in long, so the subtraction cannot overflow. A 10-byte source at
		// index 0 allows at most 3 characters.
		if (count < 0 || count > (source.Length - (long)startIndex - 4) / 2)
			throw new PsdImageException("Can't read block.");

		var bytes = new byte[count * 2];
		Array.Copy(source, startIndex + 4, bytes, 0, bytes.Length);
		for (var i = 0; i < count; i++)
		{
			var tmp = bytes[i * 2];
			bytes[i * 2] = bytes[i * 2 + 1];
			bytes[i * 2 + 1] = tmp;
		}

		return EncodingUnicode.GetString(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Reads the string prefixed with a 16-bit length.
	/// </summary>
	/// <param name="source"></param>
	/// <param name="startIndex"></param>
	/// <returns></returns>
	public static string ReadCountedStringAt(byte[] source, int startIndex)
	{
		// The prefix is a signed 16-bit big-endian count of bytes, not characters.
		var length = ByteOrderConverter.ReadInt16BigEndian(source, startIndex);
		var bytes = new byte[(int)length];
		Array.Copy(source, startIndex + 2, bytes, 0, bytes.Length);
		return Preferred.GetString(bytes, 0, bytes.Length);
	}

	public static string ReadSwappedUnicode(byte[] source)
	{
		var result = ReadSwappedUnicodeAt(source, 0);
		return result;
	}

	/// <summary>
	/// Validates the allocation size.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <exception cref="Exception">Integer overflow exception.</exception>
	public static void ValidateAllocationSize(long value)
	{
		// Negative sizes are reported as overflow, because they usually come from a wrapped length
		// field.
		if (value < 0)
			throw new Exception("Integer overflow exception.");

		if (value > 2147483591L)
			throw new OutOfMemoryException(StringDecoder.DecodeString(312869965));
	}

	/// <summary>
	/// Computes the sub sampled size.
	/// </summary>
	/// <param name="tileSize">Size of the tile.</param>
	/// <param name="bitsPerPixel">The bits per pixel.</param>
	/// <exception cref="ArgumentException">Unknown bitsPerPixel value.</exception>
	public static int GetRowStride(Size tileSize, int bitsPerPixel)
	{
		// 1-bit rows pack 8 pixels per byte and round up, so width 10 needs 2 bytes. Other depths
		// multiply the width by whole bytes per pixel.
		if (bitsPerPixel == 1)
			return (tileSize.Width + 7) / 8;

		return tileSize.Width * GetBytesPerPixel(bitsPerPixel);
	}

	/// <summary>
	/// Gets the byte count per pixel.
	/// </summary>
	/// <param name="bitsPerPixel">The bits per pixel.</param>
	/// <exception cref="ArgumentException">Unknown bitsPerPixel value.</exception>
	public static int GetBytesPerPixel(int bitsPerPixel)
	{
		// Only 1, 8, 16, 24 and 32 bits are accepted. A 1-bit pixel counts as one byte here;
		// GetRowStride handles packing separately.
		if (bitsPerPixel <= 8)
		{
			if (bitsPerPixel == 1 || bitsPerPixel == 8)
				return 1;
		}
		else
		{
			switch (bitsPerPixel)
			{
				case 16:
					return 2;
				case 24:
					return 3;
				case 32:
					return 4;
			}
		}

		throw new ArgumentException("Unknown bitsPerPixel value.");
	}

	/// <summary>
	/// Encodes the string UTF16 BE.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns></returns>
	public static byte[] EncodeSwappedUnicode(string value)
	{
		// Assumes EncodingUnicode yields exactly 2 bytes per char, then writes each pair in
		// reversed order.
		var unicodeBytes = value.Length * 2;
		var bytes = new byte[unicodeBytes];
		var intBytes = EncodingUnicode.GetBytes(value);
		for (var i = 0; i < value.Length; i++)
		{
			bytes[i * 2] = intBytes[i * 2 + 1];
			bytes[i * 2 + 1] = intBytes[i * 2];
		}

		return bytes;
	}

	public static byte[] EncodeLengthPrefixedUnicode(string value)
	{
		value = value ?? string.Empty;
		var unicodeBytes = EncodeSwappedUnicode(value);
		// An odd character count adds 2 trailing zero bytes (left zero by the array allocation),
		// so the text area stays a multiple of 4. "abc" gives 4 + 6 + 2 = 12 bytes. The prefix
		// still holds the character count, not the padded size.
		var addPadding = value.Length % 2 == 0 ? 0 : 2;
		var lenBytes = new byte[4 + unicodeBytes.Length + addPadding];
		Buffer.BlockCopy(ByteOrderConverter.Int32ToBigEndianBytes(value.Length), 0, lenBytes, 0, 4);
		Buffer.BlockCopy(unicodeBytes, 0, lenBytes, 4, unicodeBytes.Length);
		return lenBytes;
	}

	public static byte[] EncodeUnicodeWithBom(string value)
	{
		var utf16Bytes = EncodeSwappedUnicode(value);
		var bytes = new byte[utf16Bytes.Length + 2];
		// FE FF is the big-endian UTF-16 byte order mark that precedes the swapped text.
		bytes[0] = 0xFE;
		bytes[1] = 0xFF;
		Array.Copy(utf16Bytes, 0, bytes, 2, utf16Bytes.Length);
		return bytes;
	}

	/// <summary>
	/// Writes the string with its length.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="value">The value.</param>
	public static void WriteSwappedUnicodeString(StreamContainer container, string value)
	{
		if (value == null)
			value = string.Empty;

		// Unlike EncodeLengthPrefixedUnicode, this writes no padding after an odd-length string.
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(value.Length));
		var bytes = EncodeSwappedUnicode(value);

		container.Write(bytes);
	}


	/// <summary>
	/// Clamps the specified value.
	/// </summary>
	/// <param name="val">The value.</param>
	/// <param name="min">The minimum.</param>
	/// <param name="max">The maximum.</param>
	public static double Clamp(double val, double min, double max)
	{
		return Math.Min(Math.Max(val, min), max);
	}

	/// <summary>
	/// Encodes the string.
	/// </summary>
	/// <param name="svalue">The value.</param>
	public static byte[] EncodeUtf8(string svalue)
	{
		if (svalue == null)
			svalue = string.Empty;

		return Preferred.GetBytes(svalue);
	}

	/// <summary>
	/// Reads the layer data length.
	/// </summary>
	/// <param name="container">The container.</param>
	/// <param name="bytesCount">The bytes count.</param>
	/// <exception cref="PsdImageException">Invalid bytesCount.</exception>
	internal static long ReadSizedInteger(StreamContainer container, int bytesCount)
	{
		long result;
		// The selector is a code, not a byte width: 2 reads an 8-byte value and 1 reads a 4-byte
		// value. Any other value throws.
		switch (bytesCount)
		{
			case 2:
				result = ByteOrderConverter.ReadInt64BigEndian(ReadBytes(container, 8L), 0);
				break;
			case 1:
				result = ByteOrderConverter.ReadInt32BigEndian(ReadBytes(container, 4L), 0);
				break;
			default:
				throw new PsdImageException("Invalid bytesCount. Should be 2 or 4.");
		}

		return result;
	}
}

/// <summary>
/// Serializes a boolean as a 4-byte resource body whose first byte carries the value.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class BooleanValueBase : ResourceBase
{
	private bool _value;

	[JsonConstructor]
	protected BooleanValueBase(bool value)
	{
		Value = value;
	}

	protected BooleanValueBase(byte[] data)
	{
		// Exactly 4 bytes are required. Any nonzero first byte means true, and the other three
		// bytes are ignored.
		if (data.Length != 4)
			throw new ResourceException2("Invalid bytes count for " + GetType() + ". Should be 4.");

		Value = Convert.ToBoolean(data[0]);
	}

	public override int GetFirstCode()
	{
		return 0x3842494D;
	}

	public override int GetThirdCode()
	{
		// Matches the four body bytes that WriteBody emits.
		return 4;
	}

	public override int GetFourthCode()
	{
		return 6;
	}

	[JsonProperty] protected bool Value { get => _value; set => _value = value; }

	public override void WriteBody(StreamContainer container, int version)
	{
		// The default header must precede the body. The value goes out as 1 or 0 followed by three
		// zero bytes.
		WriteDefaultHeader(container);
		var data = new[] { Convert.ToByte(Value), (byte)0, (byte)0, (byte)0 };
		container.Write(data);
	}
}

internal sealed class WmfPieRecordHandler : WmfRecordHandler
{
	public override void Execute(WmfObject wmfObject, bool isDryDraw, IPositionable imageProvider)
	{
		WmfPie pie = wmfObject as WmfPie;
		if (pie == null)
			throw new ArgumentException(GetType().Name + " handles objects of WmfPie type, current object has " + wmfObject.GetType().Name);

		// A dry draw only moves the provider's position to the pie's rectangle and draws nothing.
		if (isDryDraw)
		{
			imageProvider.SetPosition(pie.Rectangle);
			return;
		}

		imageProvider.GetDrawActionProcessor().ArcInclinedTo(pie.Rectangle, pie.Radial1, pie.Radial2);
	}
}

/// <summary>
/// Holds a value stored at a position in the reader's stream, read on each get and appended on each
/// set. SetLocation must supply a type first: until then, get returns null and set throws. The
/// callback receives the new position after each write.
/// </summary>
internal sealed class DeferredValue
{
	private readonly BinaryReader _container;
	private long _position;
	private Type _binType;
	private Notifier<long> _afterWriteCallback;
	public DeferredValue(BinaryReader container)
	{
		this._container = container;
	}

	public object Value
	{
		get => GetValueInternal();
		set => SetValueInternal(value);
	}
	/// <summary>
	/// Sets the location.
	/// </summary>
	/// <param name="position">The position.</param>
	/// <param name="binType">The type.</param>
	public void SetLocation(long position, Type binType)
	{
		this._position = position;
		// A null type keeps the previously set type, so a later call can move the position alone.
		if (binType != null)
		{
			this._binType = binType;
		}
	}

	/// <summary>
	/// Sets the after write callback.
	/// </summary>
	/// <param name="callback">The callback.</param>
	public void SetChangedHandler(Notifier<long> callback)
	{
		this._afterWriteCallback = callback;
	}

	private object GetValueInternal()
	{
		if (_binType == null)
			return null;

		// The caller's stream position is saved and restored, so reading the value does not
		// disturb sequential reads on the same reader.
		var baseStream = _container.BaseStream;
		var disposition = baseStream.Position;
		baseStream.Position = _position;
		var value = ObjectSerializer.ReadObject(_binType, _container);
		baseStream.Position = disposition;
		return value;
	}

	private void SetValueInternal(object value)
	{
		if (_binType == null)
			throw new NullReferenceException("Unable to save changes.");

		var baseStream = _container.BaseStream;
		var disposition = baseStream.Position;
		// Writes never overwrite the old bytes. The value is appended at the end of the stream,
		// and _position moves there so later reads see the new copy.
		baseStream.Position = baseStream.Length;
		_position = baseStream.Position;
		ObjectSerializer.WriteObject(value, _binType, new BinaryWriter(baseStream));
		baseStream.Position = disposition;
		// Runs after the position is restored and passes the new offset, so an owner can record
		// where the value now lives.
		_afterWriteCallback?.Invoke(_position);
	}
}

internal static class WmfDibSerializer
{
	internal static void ReadDeviceIndependentBitmap(WmfDeviceIndependentBitmap dibObj, WmfReader reader, WmfColorUsageEnum colorUsage, long recordSize)
	{
		int aDataSize;
		int currentSize = reader.ReadInt32();
		aDataSize = 0;
		// A 12-byte header is the core form with 16-bit width and height. Any other size is read
		// as the longer info header.
		if (currentSize == 12)
		{
			dibObj.Header = new WmfBitmapCoreHeader()
			{
				HeaderSize = currentSize,
				Width = reader.ReadInt16(),
				Height = reader.ReadInt16(),
				Planes = reader.ReadInt16(),
				BitCount = (DibBitCount)(short)reader.ReadUInt16()
			};
			WmfBitmapCoreHeader coreHeader = dibObj.Header as WmfBitmapCoreHeader;
			// Each row is rounded up to 32 bits, then multiplied by the absolute height (negative
			// height means top-down rows). Width 10 at 24 bits: 240 + 31 = 271, masked to 256
			// bits, which is 32 bytes per row. Height -5 gives 160 bytes.
			aDataSize = ((coreHeader.Width * coreHeader.Planes * (short)coreHeader.BitCount + 31 & ~31) >> 3) * Math.Abs(coreHeader.Height);
		}
		else
		{
			dibObj.Header = new WmfBitmapInfoHeader()
			{
				HeaderSize = currentSize,
				Width = reader.ReadInt32(),
				Height = reader.ReadInt32(),
				Planes = reader.ReadInt16(),
				BitCount = (DibBitCount)(short)reader.ReadUInt16(),
				Compression = (WmfCompression)reader.ReadInt32(),
				ImageSize = reader.ReadInt32(),
				XPelsPerMeter = reader.ReadInt32(),
				YPelsPerMeter = reader.ReadInt32(),
				ColorUsed = reader.ReadInt32(),
				ColorImportant = reader.ReadInt32()
			};
			WmfBitmapInfoHeader infoHeader = dibObj.Header as WmfBitmapInfoHeader;
			if (infoHeader.Compression == WmfCompression.BI_RGB || infoHeader.Compression == WmfCompression.BI_BITFIELDS || infoHeader.Compression == WmfCompression.BI_CMYK)
			{
				aDataSize = ((infoHeader.Width * infoHeader.Planes * (short)infoHeader.BitCount + 31 & ~31) >> 3) * Math.Abs(infoHeader.Height);
			}
			else
			{
				// Compressed data cannot be sized from dimensions, so the stored ImageSize is
				// trusted instead.
				aDataSize = infoHeader.ImageSize;
			}
		}

		// recordSize is in 16-bit words, so the record ends at offset + recordSize * 2. Whatever
		// lies between the header and the pixel data is taken as the color table.
		int rgbSize = (int)((reader.GetOffset() + recordSize * 2) - reader.GetPosition() - aDataSize);
		if (rgbSize > 3)
		{
			int rgbDataSize;
			switch (colorUsage)
			{
				case WmfColorUsageEnum.DIB_RGB_COLORS:
					// RGB entries are 4 bytes and palette indices are 2 bytes, so leftover bytes
					// are dropped. A 1030-byte gap gives 1028 bytes for RGB and 1030 for palette.
					// Other usages read no table, but the gap is then left unread.
					rgbDataSize = rgbSize & ~0x03;
					break;
				case WmfColorUsageEnum.DIB_PAL_COLORS:
					rgbDataSize = rgbSize & ~0x01;
					break;
				default:
					rgbDataSize = 0;
					break;
			}

			dibObj.ColorsData = reader.ReadBytes(rgbDataSize);
		}

		dibObj.AData = reader.ReadBytes(aDataSize);
	}

	internal static void WriteDeviceIndependentBitmap(WmfDeviceIndependentBitmap dibObj, BinaryStreamWriter ms)
	{
		// When only a cached image exists, BitmapCache.FromBitmap is called before the header is
		// inspected.
		if (dibObj.Header == null && dibObj.CachedImage != null)
		{
			BitmapCache.FromBitmap(dibObj);
		}

		WmfBitmapInfoHeader infoHeader = dibObj.Header as WmfBitmapInfoHeader;
		if (infoHeader != null)
		{
			WmfBitmapInfoHeader value = infoHeader;
			ms.WriteDword(value.HeaderSize);
			ms.WriteDword(value.Width);
			ms.WriteDword(value.Height);
			ms.WriteShort(value.Planes);
			ms.WriteWord((short)value.BitCount);
			ms.WriteDword((int)value.Compression);
			// ImageSize is written from the actual pixel data length, not the stored header value,
			// so the two stay consistent after edits.
			ms.WriteDword(dibObj.AData?.Length ?? 0);
			ms.WriteDword(value.XPelsPerMeter);
			ms.WriteDword(value.YPelsPerMeter);
			ms.WriteDword(value.ColorUsed);
			ms.WriteDword(value.ColorImportant);
		}
		else
		{
			var coreHeader = dibObj.Header as WmfBitmapCoreHeader;
			if (coreHeader != null)
			{
				ms.WriteDword(coreHeader.HeaderSize);
				ms.WriteShort(coreHeader.Width);
				ms.WriteShort(coreHeader.Height);
				ms.WriteShort(coreHeader.Planes);
				ms.WriteWord((short)coreHeader.BitCount);
			}
			else
			{
				throw new ArgumentException("Invalid dib header.");
			}
		}

		if (dibObj.ColorsData != null)
		{
			ms.WriteBytes(dibObj.ColorsData);
		}

		if (dibObj.AData != null)
		{
			ms.WriteBytes(dibObj.AData);
		}
	}
}

internal sealed class WmfPolyPolygonHandler : WmfRecordHandler2
{
	public override void ReadRecord(WmfObject wmfObject, WmfReader imageProvider, WmfRecord record)
	{
		WmfPolyPolygon polyPolygon = wmfObject as WmfPolyPolygon;
		if (polyPolygon == null)
			throw new ArgumentException(GetType().Name + " handles objects of WmfPolyPolygon type, current object has " + wmfObject.GetType().Name);

		// Reads the polygon count, then one point count per polygon, then each polygon's points in
		// order. The writer below emits the same sequence.
		polyPolygon.NumberOfPolygons = imageProvider.ReadUInt16();
		polyPolygon.APointsPerPolygon = imageProvider.ReadUInt16Array(polyPolygon.NumberOfPolygons);
		polyPolygon.APoints = new Point[polyPolygon.NumberOfPolygons][];
		for (var idx = 0; idx < polyPolygon.APoints.Length; idx++)
		{
			polyPolygon.APoints[idx] = imageProvider.ReadPoints(polyPolygon.APointsPerPolygon[idx]);
		}
	}

	public override void WriteRecord(WmfObject wmfObject, BinaryStreamWriter imageProvider)
	{
		WmfPolyPolygon polyPolygon = wmfObject as WmfPolyPolygon;
		if (polyPolygon == null)
			throw new ArgumentException(GetType().Name + " handles objects of WmfPolyPolygon type, current object has " + wmfObject.GetType().Name);

		if (polyPolygon.APoints != null)
		{
			// All counts are written before any points, mirroring the read order. A null point
			// array throws instead of writing an empty record.
			imageProvider.WriteWord(polyPolygon.APoints.Length);
			for (var i = 0; i < polyPolygon.APoints.Length; i++)
			{
				imageProvider.WriteWord(polyPolygon.APoints[i].Length);
			}

			for (var i = 0; i < polyPolygon.APoints.Length; i++)
			{
				imageProvider.WritePoints(polyPolygon.APoints[i]);
			}

			return;
		}

		throw new ArgumentException("PolyPolygon record is without pointer.");
	}
}

/// <summary>
/// A region of a raster image whose bounds are clipped to the image's own bounds at construction.
/// </summary>
internal abstract class RasterImageRegion : DisposableObject, IObjectWithBounds
{
	private readonly RasterImage _deviceContext;
	private readonly Rectangle _targetBounds;
	protected RasterImageRegion(RasterImage deviceContext, Rectangle targetBounds)
	{
		this._deviceContext = deviceContext;
		// Clipping happens once here, so Size, Width and Height always describe the intersected
		// area, not the requested rectangle.
		_targetBounds = Rectangle.Intersect(deviceContext.Bounds, targetBounds);
	}

	public RasterImage GetRasterImage()
	{
		var result = _deviceContext;
		return result;
	}

	public Size Size => Bounds.Size;

	public Rectangle Bounds
	{
		get
		{
			var result = _targetBounds;
			return result;
		}
	}

	public int Width => Bounds.Width;
	public int Height => Bounds.Height;
}
