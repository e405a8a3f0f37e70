/*
 * Describes one record of a font's name table: the platform, encoding, language and name IDs, plus
 * a length and offset that go to the base payload. ReadFrom builds a record from six consecutive
 * 16-bit fields. GetEncoding chooses from the platform and encoding ID how the payload text is
 * decoded.
 */
using System.Text;
using GalnoRas.Metadata.Formats.Font;

internal sealed partial class OpenTypeNameRecord : EncodedPayload
{
	private OpenTypePlatform platform;

	private ushort encodingId;

	private ushort languageId;

	private OpenTypeName nameId;

	public OpenTypePlatform GetPlatform()
	{
		return platform;
	}

	private void SetPlatform(OpenTypePlatform value)
	{
		platform = value;
	}

	public ushort GetEncodingId()
	{
		return encodingId;
	}

	private void SetEncodingId(ushort value)
	{
		encodingId = value;
	}

	public ushort GetLanguageId()
	{
		return languageId;
	}

	private void SetLanguageId(ushort value)
	{
		languageId = value;
	}

	public OpenTypeName GetNameId()
	{
		return nameId;
	}

	private void SetNameId(OpenTypeName value)
	{
		nameId = value;
	}

	public override Encoding GetEncoding()
	{
		// Records from any platform other than Macintosh decode as big-endian UTF-16. Macintosh
		// records use ASCII only when the encoding ID is 0, and big-endian UTF-16 otherwise.
		if (GetPlatform() != OpenTypePlatform.Macintosh)
		{
			return Encoding.BigEndianUnicode;
		}
		if (GetEncodingId() == 0)
		{
			return Encoding.ASCII;
		}
		return Encoding.BigEndianUnicode;
	}

	public static OpenTypeNameRecord ReadFrom(TrueTypeReader reader)
	{
		// The field order is fixed: platform, encoding, language, name ID, length, offset. Reading
		// any field out of order would shift every later value.
		OpenTypePlatform recordPlatform = (OpenTypePlatform)reader.ReadUInt16();
		ushort recordEncodingId = reader.ReadUInt16();
		ushort recordLanguageId = reader.ReadUInt16();
		OpenTypeName recordNameId = (OpenTypeName)reader.ReadUInt16();
		ushort length = reader.ReadUInt16();
		ushort offset = reader.ReadUInt16();
		OpenTypeNameRecord record = new OpenTypeNameRecord(length, offset);
		record.SetPlatform(recordPlatform);
		record.SetEncodingId(recordEncodingId);
		record.SetLanguageId(recordLanguageId);
		record.SetNameId(recordNameId);
		return record;
	}

	public override string ToString()
	{
		return string.Format("{0}: {1}", GetNameId().ToString(), GetText());
	}
}
