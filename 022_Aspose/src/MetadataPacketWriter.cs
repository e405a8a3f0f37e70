/*
 * Builds an XML metadata packet as one string and writes it as UTF-8 bytes. Nested FormatElement
 * calls assemble the tree from the inside out, one group per property set, all wrapped in two
 * outer elements. FormatElement returns an empty string for rejected content. Empty properties
 * therefore vanish, and a parent whose children all vanish disappears as well.
 */
using System;
using System.Text;

internal sealed class MetadataPacketWriter : ContentBlock
{
	public MetadataPacketWriter(RenderContext3 createDocument)
		: base(createDocument)
	{
	}

	/// <summary>
	/// Concatenates ten pieces: an opening token, the name, an optional attribute part, a closing
	/// token, then the content. The content gets extra separators when it starts with the args[0]
	/// token or ends with the args[3] token. The name is repeated at args[8] for the end tag.
	/// </summary>
	internal static string FormatElement(string s1, string s2, string s3)
	{
		if (!StringUtil.auku(s3))
		{
			return string.Empty;
		}

		string[] args = new string[10];
		args[0] = StringTable.DecodeString(2109727010);
		args[1] = s1;

		// An empty s2 adds no attribute part; otherwise a fixed prefix is placed before it.
		if (s2.Length == 0)
		{
			args[2] = string.Empty;
		}
		else
		{
			args[2] = StringTable.DecodeString(2109491798) + s2;
		}

		args[3] = StringTable.DecodeString(2109490729);
		args[4] = s3.StartsWith(StringTable.DecodeString(2109727010)) ? StringTable.DecodeString(2109502531) : string.Empty;
		args[5] = s3;
		args[6] = s3.EndsWith(StringTable.DecodeString(2109490729)) ? StringTable.DecodeString(2109502531) : string.Empty;
		args[7] = StringTable.DecodeString(2109721603);
		args[8] = s1;
		args[9] = StringTable.DecodeString(2109712637);
		return string.Concat(args);
	}

	internal static string FormatSimpleElement(string s1, string s2)
	{
		return FormatElement(s1, string.Empty, s2);
	}

	internal static string FormatDateElement(string s1, DateTime d1)
	{
		// DateTime.MinValue stands for no date, so the element is omitted.
		if (!(d1 == DateTime.MinValue))
		{
			return FormatElement(s1, string.Empty, d1.ToString(StringTable.DecodeString(2109489826)) + StringTable.DecodeString(2109493933));
		}

		return string.Empty;
	}

	private static string EscapeXml(string s)
	{
		if (!StringUtil.auku(s))
		{
			return s;
		}

		// Three replacements run in a fixed order, and each later Replace also sees text produced
		// by earlier ones, so reordering them changes the output.
		return s.Replace(StringTable.DecodeString(2109498019), StringTable.DecodeString(2109727049)).Replace(StringTable.DecodeString(2109727010), StringTable.DecodeString(2109727018)).Replace(StringTable.DecodeString(2109490729), StringTable.DecodeString(2109727057));
	}

	public override void Write(ImageResourceWriter loadOptions)
	{
		string XML_HEADER = string.Format(StringTable.DecodeString(2109712618),
			Encoding.UTF8.GetString(new byte[3] { 0xEF, 0xBB, 0xBF }));

		MetadataRecord treeItemProperties = ComponentFactory.aphu();
		string pdfSchemeProperties = FormatElement(StringTable.DecodeString(2109733682), StringTable.DecodeString(2109712423), FormatDateElement(StringTable.DecodeString(2109712483), treeItemProperties.Modified()) + FormatDateElement(StringTable.DecodeString(2109714324), treeItemProperties.Accessed()) + FormatSimpleElement(StringTable.DecodeString(2109714313), EscapeXml(treeItemProperties.Creator())));

		string dcProperties = FormatElement(StringTable.DecodeString(2109733682), StringTable.DecodeString(2109714339), FormatSimpleElement(StringTable.DecodeString(2109714402), StringTable.DecodeString(2109714194)) + FormatSimpleElement(StringTable.DecodeString(2109732899), FormatSimpleElement(StringTable.DecodeString(2109727077), FormatElement(StringTable.DecodeString(2109726884), StringTable.DecodeString(2109714180), EscapeXml(treeItemProperties.Author())))) + FormatSimpleElement(StringTable.DecodeString(2109732963), FormatSimpleElement(StringTable.DecodeString(2109733377), FormatSimpleElement(StringTable.DecodeString(2109726884), EscapeXml(treeItemProperties.Subject())))) + FormatSimpleElement(StringTable.DecodeString(2109732946), FormatSimpleElement(StringTable.DecodeString(2109727077), FormatElement(StringTable.DecodeString(2109726884), StringTable.DecodeString(2109714180), EscapeXml(treeItemProperties.Keywords())))));

		string xmpBJProperties = FormatElement(StringTable.DecodeString(2109733682), StringTable.DecodeString(2109714211), FormatSimpleElement(StringTable.DecodeString(2109714303), EscapeXml(treeItemProperties.Producer())) + FormatSimpleElement(StringTable.DecodeString(2109714066), EscapeXml(treeItemProperties.Title())));
		// The fourth property group is built only when aphy returns true; otherwise it contributes
		// an empty string.
		string xmpmmProperties = ComponentFactory.aphy() ? FormatElement(StringTable.DecodeString(2109733682), StringTable.DecodeString(2109714049), FormatSimpleElement(StringTable.DecodeString(2109714119), StringTable.DecodeString(2109497394)) + FormatSimpleElement(StringTable.DecodeString(2109714165), EscapeXml(ComponentFactory.aphp().arzb()))) : string.Empty;

		string rdfProperties = FormatElement(StringTable.DecodeString(2109726800), StringTable.DecodeString(2109713938), pdfSchemeProperties + dcProperties + xmpBJProperties + xmpmmProperties);

		string text = XML_HEADER + FormatElement(StringTable.DecodeString(2109728302), StringTable.DecodeString(2109713964), rdfProperties) + StringTable.DecodeString(2109714044);

		// The whole packet is encoded once and handed to acqv in a single call before the base
		// class writes its part.
		byte[] data = Encoding.UTF8.GetBytes(text);
		acqv(data, 0, data.Length);

		base.Write(loadOptions);
	}

	/// <summary>
	/// Only the two PDF/A-1 levels map to a string; any other level throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	private static string GetConformance(PdfComplianceLevel u)
	{
		switch (u)
		{
			case PdfComplianceLevel.PdfA1a:
				return StringTable.DecodeString(2109493917);
			case PdfComplianceLevel.PdfA1b:
				return StringTable.DecodeString(2109489834);
			default:
				throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109713819));
		}
	}

	internal override void WriteOptions(ImageResourceWriter loadOptions)
	{
		// Writes two fixed named values for this block.
		loadOptions.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109723278));
		loadOptions.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109713798));
	}
}
