/*
 * Wraps GIF data given either as base64 text or as a stream, and checks the header before
 * accepting it. Both constructors read the first ten header bytes, reject data without the GIF
 * signature, and take the version text and the pixel width and height from that header. The file
 * name is stored without its extension. The static IsGifStream and IsGifBase64 checks use the same
 * signature test without building an image.
 */
using System;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Exceptions;

/// <summary>
/// Represents a GIF image.
/// </summary>
internal sealed class GifImage2 : RasterImageResourceBase2
{
	public GifImage2(string name, string base64Content) : base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		// The decoded bytes go into a new in-memory stream that this instance creates. On a bad
		// signature that stream is disposed here, because nothing else holds it.
		this.dataStream = new System.IO.MemoryStream();
		Base64DataUri.WriteBase64ToStream(base64Content, this.dataStream, true);
		BufferedStreamReader2 reader = new BufferedStreamReader2(this.dataStream, 10);
		byte[] array = reader.ReadBytes(10);
		if (!GifImage2.HasGifSignature(array))
		{
			this.dataStream.Dispose();
			throw new InvalidImageFormatException("Image is not GIF");
		}
		this.version = GifImage2.ReadVersion(array);
		this.imageMetadata = GifImage2.ReadSize(array);
		this.fileName = System.IO.Path.GetFileNameWithoutExtension(name);
		this.textCache = base64Content;
		// Rewinds so that later readers start at the first byte of the GIF rather than after the
		// header.
		this.dataStream.Position = 0L;
		this.startPosition = 0L;
	}

	public GifImage2(string name, System.IO.Stream stream, bool ownStream) : base(!ownStream)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamGuard.ValidateReadableStream(stream, true);
		// Reading the header advances the caller's stream, so the starting position is saved and
		// restored. This leaves the image data readable from where the caller had it.
		this.startPosition = stream.Position;
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 10);
		byte[] array = reader.ReadBytes(10);
		stream.Position = this.startPosition;
		// Unlike the base64 constructor, this one does not dispose the stream on failure, because
		// the stream belongs to the caller.
		if (!GifImage2.HasGifSignature(array))
		{
			throw new InvalidImageFormatException("Image is not GIF");
		}
		this.version = GifImage2.ReadVersion(array);
		this.imageMetadata = GifImage2.ReadSize(array);
		this.fileName = System.IO.Path.GetFileNameWithoutExtension(name);
		this.dataStream = stream;
	}

	public static bool IsGifStream(System.IO.Stream stream)
	{
		StreamGuard.ValidateReadableStream(stream, true);
		long position = stream.Position;
		long num = stream.Length - position;
		// Fewer than ten remaining bytes cannot hold the header, so this returns false without
		// reading. Otherwise the position is restored after the header is read.
		if (num < 10L)
		{
			return false;
		}
		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 10);
		byte[] array = reader.ReadBytes(10);
		stream.Position = position;
		return GifImage2.HasGifSignature(array);
	}

	public static bool IsGifBase64(string base64Content)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		byte[] decoded = Convert.FromBase64String(base64Content);
		// The signature test needs only three bytes, but the whole string is decoded, and invalid
		// base64 makes Convert.FromBase64String throw FormatException.
		return decoded.Length >= 3 && GifImage2.HasGifSignature(decoded);
	}

	private static bool HasGifSignature(byte[] source)
	{
		return source[0] == 71 && source[1] == 73 && source[2] == 70;
	}

	private static string ReadVersion(byte[] source)
	{
		byte b = source[3];
		byte b2 = source[4];
		byte b3 = source[5];
		return new string(new char[] { (char)b, (char)b2, (char)b3 });
	}

	private static FrameSize ReadSize(byte[] source)
	{
		// Width and height are 16-bit little-endian values. For example, bytes 0x20 and 0x01 give
		// 0x20 | 0x01 << 8 = 288.
		int width = source[6] | source[7] << 8;
		int height = source[8] | source[9] << 8;
		return new FrameSize((ushort)width, (ushort)height);
	}

	public override Image2DFormat Format { get; } = Image2DFormat.Gif;

	public string GetVersion()
	{
		if (base.disposed)
		{
			// The version is held in a field, but reading it after disposal still throws.
			throw new ObjectDisposedException("GifImage");
		}
		return this.version;
	}

	private readonly string version;
}
