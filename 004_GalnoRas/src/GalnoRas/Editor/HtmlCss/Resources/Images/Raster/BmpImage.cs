/*
 * Recognizes and wraps a BMP image given as base64 text or as a caller's stream, and reads its
 * pixel size from the header during construction. Both constructors read the first 26 bytes and
 * accept them only if the first two bytes match a fixed pair. Width and height are then taken from
 * that same buffer. _isOwnStream records whether the stream was created here, on the base64 path,
 * or belongs to the caller; the caller's stream position is restored after the read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Exceptions;

namespace GalnoRas.Editor.HtmlCss.Resources.Images.Raster;

[ComVisible(false)]
public sealed class BmpImage : RasterImageResourceBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ImageType bmpType = ImageType.Bmp;

	public override ImageType Type => bmpType;

	public BmpImage(string name, string contentInBase64)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (string.IsNullOrWhiteSpace(contentInBase64))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		_binaryContent = new MemoryStream();
		_isOwnStream = true;
		DataUriHelper.DecodeFromBase64(contentInBase64, _binaryContent, true);
		// 26 bytes cover offsets 0 to 25, which ends with the height field at offsets 22 to 25,
		// the last value ReadDimensions needs.
		ByteBufferReader bufferReader = new ByteBufferReader(_binaryContent, 26);
		byte[] array = bufferReader.ReadBytes(26);
		if (!HasBmpSignature(array))
		{
			_binaryContent.Dispose();
			throw new InvalidImageFormatException("Image is not BMP");
		}
		_linearDimensions = ReadDimensions(array);
		_name = Path.GetFileNameWithoutExtension(name);
		_base64TextContent = contentInBase64;
		_binaryContent.Position = 0L;
		_streamOrigPosition = 0L;
	}

	public BmpImage(string name, Stream binaryContent)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamValidator.Validate(binaryContent, true);
		_streamOrigPosition = binaryContent.Position;
		ByteBufferReader bufferReader = new ByteBufferReader(binaryContent, 26);
		byte[] array = bufferReader.ReadBytes(26);
		// The position is put back before the signature test, so a rejected stream is left where
		// the caller had it.
		binaryContent.Position = _streamOrigPosition;
		if (!HasBmpSignature(array))
		{
			throw new InvalidImageFormatException("Image is not BMP");
		}
		_linearDimensions = ReadDimensions(array);
		_name = Path.GetFileNameWithoutExtension(name);
		_binaryContent = binaryContent;
		_isOwnStream = false;
	}

	public static bool IsValid(Stream binaryContent)
	{
		StreamValidator.Validate(binaryContent, true);
		long position = binaryContent.Position;
		// Requires 26 bytes to remain after the current position before reading, the same header
		// size the constructors need. Shorter content returns false without reading.
		if (binaryContent.Length - position < 26)
		{
			return false;
		}
		ByteBufferReader bufferReader = new ByteBufferReader(binaryContent, 26);
		byte[] data = bufferReader.ReadBytes(26);
		binaryContent.Position = position;
		return HasBmpSignature(data);
	}

	public static bool IsValid(string contentInBase64)
	{
		if (string.IsNullOrWhiteSpace(contentInBase64))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		// Malformed base64 makes Convert.FromBase64String throw FormatException rather than return
		// false. Only two bytes are required because HasBmpSignature reads no more than that.
		byte[] data = Convert.FromBase64String(contentInBase64);
		if (data.Length < 2)
		{
			return false;
		}
		return HasBmpSignature(data);
	}

	private static bool HasBmpSignature(byte[] data)
	{
		if (data[0] != 66)
		{
			return false;
		}
		return data[1] == 77;
	}

	/// <summary>
	/// BitConverter reads width and height as signed 32-bit values in the platform's byte order, at
	/// offsets 18 and 22. A negative height is made positive, so -100 becomes 100. A width or
	/// height of zero makes the Dimensions constructor throw InvalidDimensionException.
	/// </summary>
	private static Dimensions ReadDimensions(byte[] data)
	{
		int num = BitConverter.ToInt32(data, 18);
		int num2 = BitConverter.ToInt32(data, 22);
		if (num2 < 0)
		{
			num2 = -num2;
		}
		return new Dimensions((ushort)num, (ushort)num2);
	}
}
