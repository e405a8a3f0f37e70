/*
 * Loads an icon image from base64 text or from a stream and accepts it only after checking the
 * header. Both constructors read an 8-byte header and verify the signature. They then take the
 * frame size from bytes 6 and 7 and the image count from bytes 4 and 5. The base64 path decodes
 * into its own MemoryStream and rewinds it to 0. The stream path restores the caller's starting
 * position, so later reads begin at the image. IsIconStream and IsIconBase64 run the same
 * signature test without building an instance.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;

internal sealed class IconImage : RasterImageResourceBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ushort imageCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Image2DFormat imageFormat;

	public IconImage(string name, string contentInBase64)
		: base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(contentInBase64))
		{
			throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with base64-encoded content"), "contentInBase64");
		}
		dataStream = new MemoryStream();
		Base64DataUri.WriteBase64ToStream(contentInBase64, dataStream, true);
		BufferedStreamReader2 reader = new BufferedStreamReader2(dataStream, 8);
		byte[] buffer = reader.ReadBytes(8);
		if (!HasIconSignature(buffer))
		{
			// The decoded stream was created by this constructor, so it is disposed before
			// throwing.
			dataStream.Dispose();
			throw new InvalidImageFormatException("Image is not ICON");
		}
		imageMetadata = ReadFrameSize(buffer);
		imageCount = ReadImageCount(buffer);
		fileName = Path.GetFileNameWithoutExtension(name);
		textCache = contentInBase64;
		dataStream.Position = 0L;
		streamStartPosition = 0L;
	}

	public IconImage(string name, Stream stream, bool leaveOpen)
		: base(!leaveOpen)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamGuard.ValidateReadableStream(stream, true);
		streamStartPosition = stream.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 8);
		byte[] array = reader.ReadBytes(8);
		// The position is restored before the signature check, so a rejected stream is left where
		// the caller had it.
		stream.Position = streamStartPosition;
		if (!HasIconSignature(array))
		{
			throw new InvalidImageFormatException("Image is not ICON");
		}
		imageMetadata = ReadFrameSize(array);
		imageCount = ReadImageCount(array);
		fileName = Path.GetFileNameWithoutExtension(name);
		dataStream = stream;
	}

	public static bool IsIconStream(Stream stream)
	{
		StreamGuard.ValidateReadableStream(stream, true);
		long position = stream.Position;
		// If fewer than 8 bytes remain from the current position, the method returns false without
		// reading; otherwise the position is restored after the peek.
		if (stream.Length - position < 8)
		{
			return false;
		}
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 8);
		byte[] buffer = reader.ReadBytes(8);
		stream.Position = position;
		return HasIconSignature(buffer);
	}

	public static bool IsIconBase64(string contentInBase64)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(contentInBase64))
		{
			throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "String with base64-encoded content"), "contentInBase64");
		}
		// Decodes the whole string; invalid base64 makes Convert.FromBase64String throw a
		// FormatException.
		return HasIconSignature(Convert.FromBase64String(contentInBase64));
	}

	private static bool HasIconSignature(byte[] header)
	{
		if (header.Length < 4)
		{
			return false;
		}
		// The first four bytes must be 0, 0, 1, 0; input shorter than four bytes is rejected.
		if (header[0] == 0 && header[1] == 0 && header[2] == 1)
		{
			return header[3] == 0;
		}
		return false;
	}

	private static FrameSize ReadFrameSize(byte[] header)
	{
		byte width = header[6];
		byte height = header[7];
		return new FrameSize(width, height);
	}

	private static ushort ReadImageCount(byte[] header)
	{
		// For example, bytes 4–5 of 03 00 give 3 on a little-endian machine, since BitConverter
		// follows machine byte order; a stored 0 is reported as 1.
		ushort num = BitConverter.ToUInt16(header, 4);
		if (num == 0)
		{
			num = 1;
		}
		return num;
	}

	public override Image2DFormat GetImageFormat()
	{
		return imageFormat;
	}

	public ushort GetImageCount()
	{
		if (disposed)
		{
			throw new ObjectDisposedException("IconImage");
		}
		return imageCount;
	}

	static IconImage()
	{
		imageFormat = Image2DFormat.Icon;
	}
}
