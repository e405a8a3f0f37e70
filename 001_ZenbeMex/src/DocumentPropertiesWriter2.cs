/*
 * Writes the extended document properties stream (docProps/app.xml) from the document's built-in
 * properties. WriteDocumentProperties opens the writer, emits the simple properties in a fixed
 * order, and calls WriteHeadingPairs and WriteTitlesOfParts for the two vector-valued properties.
 * Every named efsg call is matched later by a parameterless efsg call.
 */
using System;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class DocumentPropertiesWriter2
{
	/// <summary>
	/// Generates stream content as defined in docProps/app.xml part of document package.
	/// </summary>
	internal static void WriteDocumentProperties(DocumentHolder info)
	{
		// The element names are written in this order, so reordering these calls changes the order
		// of elements in the output.
		XmlWriter appWriter = info.dmab("extended-properties", "Extended Properties",
			info.dmaf().aifz());
		appWriter.WriteStyleOpen();

		BuiltInDocumentProperties properties = info.dmai().BuiltInDocumentProperties;

		appWriter.efsg("Template", properties.Template);
		appWriter.efsf("TotalTime", properties.TotalEditingTime);
		appWriter.efsf("Pages", properties.Pages);
		appWriter.efsf("Words", properties.Words);
		appWriter.efsf("Characters", properties.Characters);
		appWriter.efsf("Application", StringTable2.Lookup(-2076321664));
		appWriter.efsf("DocSecurity", (int)properties.Security);
		appWriter.efsf("Lines", properties.Lines);
		appWriter.efsf("Paragraphs", properties.Paragraphs);
		appWriter.efsf("ScaleCrop", StringTable2.Lookup(-2076897058));

		WriteHeadingPairs(appWriter, properties.HeadingPairs);
		WriteTitlesOfParts(appWriter, properties.TitlesOfParts);
		appWriter.efsg("Manager", properties.Manager);
		appWriter.efsf("Company", properties.Company);
		appWriter.efsf("LinksUpToDate", StringTable2.Lookup(-2076897058));
		appWriter.efsf("CharactersWithSpaces", properties.CharactersWithSpaces);
		appWriter.efsf("SharedDoc", StringTable2.Lookup(-2076897058));
		appWriter.efsg("HyperlinkBase", properties.HyperlinkBase);
		appWriter.efsf("HyperlinksChanged", StringTable2.Lookup(-2076897058));

		// The shift keeps the upper 16 bits of Version. For example, 0x000C0000 gives 12, which
		// writes the fixed "14.0000", while 0x000E0000 gives 14, which formats the full Version
		// value.
		int ver = (int)(properties.Version >> 16);
		appWriter.efsf("AppVersion", ver <= 12 ? "14.0000" : ValueConverter8.FormatVersion(properties.Version));

		// The parameterless efsf call comes after every property has been written and ends the
		// sequence.
		appWriter.efsf();
	}

	private static void WriteHeadingPairs(XmlWriter appWriter, Object[] headingPairs)
	{
		// An empty array writes no HeadingPairs element at all, instead of an empty vector.
		if (headingPairs.Length == 0)
			return;

		appWriter.efsg("HeadingPairs");
		appWriter.efsg("vt:vector");
		// The size attribute is the element count, so a mixed array such as {"Title", 1} declares
		// size 2.
		appWriter.cmva("size", headingPairs.Length);
		appWriter.cmvb("baseType", "variant");

		foreach (Object pair in headingPairs)
		{
			appWriter.efsg(StringTable2.Lookup(-2076420786));
			// Only string and int elements are accepted. Any other element type throws and stops
			// the write partway through.
			if (pair is string)
				appWriter.efsf("lpstr", (string)pair);
			else if (pair is int)
				appWriter.efsf("i4", (int)pair);
			else
			{
				throw new InvalidOperationException("Unexpected value type in Document->BuiltInProperties->HeadingPairs.");
			}
			appWriter.efsg();
		}

		appWriter.efsg();
		appWriter.efsg();
	}

	private static void WriteTitlesOfParts(XmlWriter appWriter, String[] titlesOfParts)
	{
		// An empty array writes no TitlesOfParts element.
		if (titlesOfParts.Length == 0)
			return;

		appWriter.efsg("TitlesOfParts");
		appWriter.efsg("vt:vector");
		appWriter.cmva("size", titlesOfParts.Length);
		appWriter.cmvb("baseType", "lpstr");

		foreach (String title in titlesOfParts)
		{
			appWriter.efsf("lpstr", title);
		}
		appWriter.efsg();
		appWriter.efsg();
	}
}
