/*
 * Recognizes and wraps a WOFF font given either as base64 text or as a caller's stream, and
 * rejects content whose first 16 bytes fail a fixed header test. Both constructors and both
 * IsValid overloads rely on HasWoffSignature, which inspects only those 16 bytes, so nothing past
 * the header is checked here. The stream paths save the position, read the header and put the
 * position back, which leaves the caller's stream where it was. The base64 constructor instead
 * decodes into a MemoryStream it creates and rewinds that stream to 0.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Exceptions;

namespace GalnoRas.Editor.HtmlCss.Resources.Fonts;

[ComVisible(false)]
public sealed class WoffFont : FontResourceBase
{
	public const int RequiredHeaderSize = 16;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly FontType woffType = FontType.Woff;

	public override FontType Type => woffType;

	public WoffFont(string name, string contentInBase64)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		if (string.IsNullOrWhiteSpace(contentInBase64))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		// The decoded bytes go into a fresh MemoryStream. If the header test fails, that stream is
		// disposed before the exception is thrown, so it is not left open.
		_binaryContent = new MemoryStream();
		DataUriHelper.DecodeFromBase64(contentInBase64, _binaryContent, true);
		ByteBufferReader bufferReader = new ByteBufferReader(_binaryContent, 16);
		if (!HasWoffSignature(bufferReader.ReadBytes(16)))
		{
			_binaryContent.Dispose();
			throw new InvalidFontFormatException("Base64-encoded string is not a WOFF font");
		}
		_name = Path.GetFileNameWithoutExtension(name);
		_base64TextContent = contentInBase64;
		_binaryContent.Position = 0L;
		_streamOrigPosition = 0L;
	}

	public WoffFont(string name, Stream binaryContent)
	{
		if (string.IsNullOrWhiteSpace(name))
		{
			throw new ArgumentException("Name cannot be empty", "name");
		}
		StreamValidator.Validate(binaryContent, true);
		_streamOrigPosition = binaryContent.Position;
		ByteBufferReader bufferReader = new ByteBufferReader(binaryContent, 16);
		byte[] header = bufferReader.ReadBytes(16);
		// The position is restored before the header test, so the stream is back at its starting
		// point even when the constructor throws.
		binaryContent.Position = _streamOrigPosition;
		if (!HasWoffSignature(header))
		{
			throw new InvalidFontFormatException("Binary content is not a WOFF font");
		}
		_name = Path.GetFileNameWithoutExtension(name);
		_binaryContent = binaryContent;
	}

	public static bool IsValid(Stream binaryContent)
	{
		StreamValidator.Validate(binaryContent, true);
		long position = binaryContent.Position;
		ByteBufferReader bufferReader = new ByteBufferReader(binaryContent, 16);
		byte[] data = bufferReader.ReadBytes(16);
		binaryContent.Position = position;
		return HasWoffSignature(data);
	}

	public static bool IsValid(string contentInBase64)
	{
		if (string.IsNullOrEmpty(contentInBase64))
		{
			throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
		}
		// Decodes the whole string; invalid base64 returns false.
		return HasWoffSignature(TextUtilities.DecodeBase64(contentInBase64));
	}

	/// <summary>
	/// Shorter input returns false before any byte is indexed. Bytes 0 to 3 must equal fixed values
	/// and bytes 14 and 15 must both be zero; bytes 4 to 13 are not examined.
	/// </summary>
	private static bool HasWoffSignature(byte[] data)
	{
		if (data.Length < RequiredHeaderSize)
		{
			return false;
		}
		if (data[0] != 119)
		{
			return false;
		}
		if (data[1] != 79)
		{
			return false;
		}
		if (data[2] != 70)
		{
			return false;
		}
		if (data[3] != 70)
		{
			return false;
		}
		if (data[14] != 0)
		{
			return false;
		}
		if (data[15] != 0)
		{
			return false;
		}
		return true;
	}
}
