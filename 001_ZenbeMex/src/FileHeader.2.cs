/*
 * Reads a binary header that starts with a four-character signature; a mismatch with a table
 * string throws InvalidOperationException. Next come a version, a language id that picks the text
 * encoding, and two or three 64-bit values found after fixed skips. The resulting object cannot be
 * changed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class FileHeader
{
	private FileHeader(long startInfoOffset, long nextWordDocOffset, Encoding encoding)
	{
		this.primaryLength = startInfoOffset;
		this.secondaryLength = nextWordDocOffset;
		this.textEncoding = encoding;
	}

	internal static FileHeader Read(BinaryReader binaryReader)
	{
		if (new string(binaryReader.ReadChars(4)) != StringTable2.Lookup(-2076320855))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076319884));
		}
		uint version = binaryReader.ReadUInt32();
		binaryReader.BaseStream.Position += 12L;
		Encoding encoding = FileHeader.GetEncodingForLanguage(binaryReader.ReadInt32());
		binaryReader.BaseStream.Position += 48L;
		long startOffset = binaryReader.ReadInt64();
		long length = binaryReader.ReadInt64();
		// Before version 3 the second value is not stored, so it is derived as start plus length;
		// for example, 512 and 100 give 612.
		long nextOffset = (version >= 3U) ? binaryReader.ReadInt64() : (startOffset + length);
		return new FileHeader(startOffset, nextOffset, encoding);
	}

	/// <summary>
	/// Holds the first 64-bit value that Read takes, the one read before the length field.
	/// </summary>
	internal long GetPrimaryLength()
	{
		return this.primaryLength;
	}

	internal long GetSecondaryLength()
	{
		return this.secondaryLength;
	}

	internal Encoding GetTextEncoding()
	{
		return this.textEncoding;
	}

	/// <summary>
	/// Falls back to UTF-8 when the id names no known culture or when its ANSI code page has no
	/// available encoding.
	/// </summary>
	private static Encoding GetEncodingForLanguage(int languageId)
	{
		Encoding utf = Encoding.UTF8;
		try
		{
			int codePage = CultureInfo.GetCultureInfo(languageId).TextInfo.ANSICodePage;
			return Encoding.GetEncoding(codePage);
		}
		catch (ArgumentException)
		{
		}
		catch (NotSupportedException)
		{
		}
		return utf;
	}

	private readonly long primaryLength;

	private readonly long secondaryLength;

	private readonly Encoding textEncoding;
}
