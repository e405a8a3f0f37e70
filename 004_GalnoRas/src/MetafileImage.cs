/*
 * Base type for metafile images that checks their data on construction. Each constructor reads the
 * first four bytes and accepts them only if they equal the fixed header bytes of the requested
 * format: WMF when isWmf is true and EMF otherwise. The base64 constructor decodes into a
 * MemoryStream it creates, while the stream constructor keeps the caller's stream. The static
 * IsWmf and IsEmf helpers run the same header test without constructing anything.
 */
using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;

internal abstract class MetafileImage : DisposableImage
{
	// Methods
	public abstract void WriteImageData(Stream output);

	/// <summary>
	/// Passes true to the base, where the stream constructor passes !leaveOpen, which is true
	/// exactly when the caller has not asked to keep its stream open.
	/// </summary>
	protected MetafileImage(string name, string base64Content, bool isWmf)
		: base(true)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
			throw new ArgumentException("Name cannot be empty", nameof(name));

		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");

		dataStream = new MemoryStream();
		fileLength = 0;

		Base64DataUri.WriteBase64ToStream(base64Content, dataStream, true);
		BufferedStreamReader2 reader = new BufferedStreamReader2(dataStream, 4);
		byte[] header = reader.ReadBytes(4);
		if (isWmf == false ? !IsEmfHeader(header) : !IsWmfHeader(header))
		{
			// Only this constructor disposes on failure, because the stream was created here; the
			// stream constructor throws and leaves the caller's stream alone.
			dataStream.Dispose();
			throw new InvalidImageFormatException("Image is not " + (isWmf ? "WMF" : "EMF"));
		}

		// sourceName keeps the base64 text.
		sourceName = base64Content;
		// Keeps only the bare file name, so "docs/chart.wmf" becomes "chart".
		fileName = Path.GetFileNameWithoutExtension(name);
		dataStream.Position = 0;
	}

	protected MetafileImage(string name, Stream stream, bool isWmf, bool leaveOpen)
		: base(!leaveOpen)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
			throw new ArgumentException("Name cannot be empty", nameof(name));

		StreamGuard.ValidateReadableStream(stream, true);
		// fileLength holds the stream's starting position, which is put back right after the
		// header read so the image data begins where the caller left the stream.
		fileLength = stream.Position;

		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 4);
		byte[] header = reader.ReadBytes(4);
		stream.Position = fileLength;
		if (isWmf == false ? !IsEmfHeader(header) : !IsWmfHeader(header))
			throw new InvalidImageFormatException("Image is not " + (isWmf ? "WMF" : "EMF"));
		dataStream = stream;
		fileName = Path.GetFileNameWithoutExtension(name);
	}

	protected static bool IsWmfStream(Stream stream)
	{
		StreamGuard.ValidateReadableStream(stream, true);
		long position = stream.Position;
		// Fewer than four remaining bytes cannot hold a header, so this returns false without
		// reading, and the position stays where it was.
		if (stream.Length - position < 4)
			return false;

		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 4);
		byte[] header = reader.ReadBytes(4);
		stream.Position = position;
		return IsWmfHeader(header);
	}

	protected static bool IsWmfBase64(string base64Content)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");

		byte[] decoded = Convert.FromBase64String(base64Content);
		// The length test must come first because the header checks index bytes 0 to 3 directly.
		// Invalid base64 fails in Convert.FromBase64String with a FormatException.
		return decoded.Length >= 4 && IsWmfHeader(decoded);
	}

	private static bool IsWmfHeader(byte[] header)
	{
		if (header[0] != 0xd7)
			return false;

		if (header[1] != 0xcd)
			return false;

		if (header[2] != 0xc6)
			return false;

		if (header[3] != 0x9a)
			return false;

		return true;
	}

	protected static bool IsEmfStream(Stream stream)
	{
		StreamGuard.ValidateReadableStream(stream, true);
		long position = stream.Position;
		if (stream.Length - position < 4)
			return false;

		BufferedStreamReader2 reader = new BufferedStreamReader2(stream, 4);
		byte[] header = reader.ReadBytes(4);
		stream.Position = position;
		return IsEmfHeader(header);
	}

	protected static bool IsEmfBase64(string base64Content)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(base64Content))
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");

		byte[] decoded = Convert.FromBase64String(base64Content);
		return decoded.Length >= 4 && IsEmfHeader(decoded);
	}

	private static bool IsEmfHeader(byte[] header)
	{
		if (header[0] != 0x01)
			return false;

		if (header[1] != 0)
			return false;

		if (header[2] != 0)
			return false;

		if (header[3] != 0)
			return false;

		return true;
	}
}
