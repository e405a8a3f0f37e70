/*
 * Dictionary item pairing a font name with a short encoding number; both are kept as given, and a
 * null name is not rejected.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrFont : CdrDictionaryItem
{
	private string fontName;

	private short encoding;

	[Serialized]
	public string FontName
	{
		get
		{
			return fontName;
		}
		set
		{
			fontName = value;
		}
	}

	[Serialized]
	public short Encoding
	{
		get
		{
			return encoding;
		}
		set
		{
			encoding = value;
		}
	}
}
