/*
 * Fills a document's built-in properties from its extended-properties package part.
 * ReadBuiltInProperties walks the part's elements once. It matches each local name against
 * looked-up strings and writes the parsed text or integer into the matching property. Heading
 * pairs and part titles are nested lists, so ReadHeadingPairs and ReadTitlesOfParts each pass
 * their inner vector to ReadVector, which calls ReadVariant for every variant child. All these
 * helpers advance the one shared reader in turn.
 */
using ZenbeMex.Properties;

/// <summary>
/// Читает встроенные свойства документа.
/// </summary>
internal static class BuiltInPropertyReader
{
	internal static void ReadBuiltInProperties(Document3 doc)
	{
		DocxReader xmlReaderWrapper = doc.GetPartReader(doc.GetPackageInfo().GetExtendedPropertiesPart());
		// A null reader means the document has no such part; the method then returns and the
		// properties keep their current values.
		if (xmlReaderWrapper == null)
		{
			return;
		}
		BuiltInDocumentProperties builtInDocumentProperties = doc.GetDocument().BuiltInDocumentProperties;
		// Each pass handles one element, and the branches below read or skip its content before
		// the next pass starts.
		while (xmlReaderWrapper.ReadUntilElement(StringTable2.Lookup(-2076991697)))
		{
			string name = xmlReaderWrapper.GetLocalName();
			if (IsName(name, -2076321347))
			{
				builtInDocumentProperties.Template = xmlReaderWrapper.ReadText();
			}
			else if (IsName(name, -2076404766))
			{
				// This element's integer goes through SetExtendedProperty rather than a named
				// property setter.
				builtInDocumentProperties.SetExtendedProperty(xmlReaderWrapper.ReadInt());
			}
			else if (IsName(name, -2076782105))
			{
				builtInDocumentProperties.Pages = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2077088044))
			{
				builtInDocumentProperties.Words = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2077088019))
			{
				builtInDocumentProperties.Characters = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2076405247))
			{
				builtInDocumentProperties.NameOfApplication = xmlReaderWrapper.ReadText();
			}
			else if (IsName(name, -2076405193))
			{
				// The integer is cast straight to DocumentSecurity, so a value outside the enum is
				// kept as a raw number.
				builtInDocumentProperties.Security = (DocumentSecurity)xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2076321419))
			{
				builtInDocumentProperties.Lines = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2076321394))
			{
				builtInDocumentProperties.Paragraphs = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2076321313))
			{
				builtInDocumentProperties.HeadingPairs = ReadHeadingPairs(xmlReaderWrapper);
			}
			else if (IsName(name, -2076321332))
			{
				builtInDocumentProperties.TitlesOfParts = ReadTitlesOfParts(xmlReaderWrapper);
			}
			else if (IsName(name, -2076991500))
			{
				builtInDocumentProperties.Manager = xmlReaderWrapper.ReadText();
			}
			else if (IsName(name, -2076783062))
			{
				builtInDocumentProperties.Company = xmlReaderWrapper.ReadText();
			}
			else if (IsName(name, -2076321748))
			{
				builtInDocumentProperties.CharactersWithSpaces = xmlReaderWrapper.ReadInt();
			}
			else if (IsName(name, -2076321719))
			{
				builtInDocumentProperties.HyperlinkBase = xmlReaderWrapper.ReadText();
			}
			else if (IsName(name, -2076405230))
			{
				builtInDocumentProperties.Version = ValueConverter8.ParseVersion(xmlReaderWrapper.ReadText());
			}
			else if (IsName(name, -2076321308) || IsName(name, -2076321772) || IsName(name, -2076321788))
			{
				string text = xmlReaderWrapper.ReadText();
				if (NumberFormatter3.IsNumeric(text))
				{
					builtInDocumentProperties.SetExtendedProperty(xmlReaderWrapper.GetLocalName(), NumberFormatter3.ParseNumber(text));
				}
			}
			else if (!IsName(name, -2076321296) && !IsName(name, -2076405211) && !IsName(name, -2076405168))
			{
				xmlReaderWrapper.SkipToEnd();
			}
		}
	}

	/// <summary>
	/// Ordinal equality with the looked-up string; the lookup runs again on every call.
	/// </summary>
	private static bool IsName(string name, int key)
	{
		return name == StringTable2.Lookup(key);
	}

	/// <summary>
	/// Scans inside the heading-pairs element for the vector child and returns its items; with no
	/// vector child the result is an empty array, never null.
	/// </summary>
	private static object[] ReadHeadingPairs(DocxReader xmlReader)
	{
		while (xmlReader.ReadUntilElement(StringTable2.Lookup(-2076321313)))
		{
			if (xmlReader.GetLocalName() == StringTable2.Lookup(-2076405181))
			{
				return ReadVector(xmlReader);
			}
		}
		return new object[0];
	}

	private static string[] ReadTitlesOfParts(DocxReader xmlReader)
	{
		while (xmlReader.ReadUntilElement(StringTable2.Lookup(-2076321332)))
		{
			if (xmlReader.GetLocalName() == StringTable2.Lookup(-2076405181))
			{
				// Array.CopyTo downcasts each item to string, so every item coming from ReadVector
				// must be a string or null here.
				object[] array = ReadVector(xmlReader);
				string[] array2 = new string[array.Length];
				array.CopyTo(array2, 0);
				return array2;
			}
		}
		return new string[0];
	}

	/// <summary>
	/// Reads the vector's attributes first and sizes the result from the one matching a looked-up
	/// name, which stays 0 if absent; children then fill slots in document order.
	/// </summary>
	private static object[] ReadVector(DocxReader xmlReader)
	{
		int num = 0;
		string localName;
		while (xmlReader.HasAttributes())
		{
			localName = xmlReader.GetLocalName();
			if (localName == StringTable2.Lookup(-2076726193))
			{
				num = xmlReader.ValueInt();
			}
		}
		object[] array = new object[num];
		int num2 = 0;
		// A child is stored only if it is a variant, decoded by ReadVariant, or a direct text
		// item; other children take no slot.
		while (xmlReader.ReadUntilElement(StringTable2.Lookup(-2076405181), MatchMode.Children))
		{
			localName = xmlReader.GetLocalName();
			if (localName == StringTable2.Lookup(-2076405137))
			{
				array[num2] = ReadVariant(xmlReader);
				num2++;
			}
			else if (localName == StringTable2.Lookup(-2076405095))
			{
				array[num2] = xmlReader.ReadText();
				num2++;
			}
		}
		return array;
	}

	/// <summary>
	/// Returns the first text or integer value found inside a variant, boxed as object, or null
	/// when neither appears.
	/// </summary>
	private static object ReadVariant(DocxReader xmlReader)
	{
		while (xmlReader.ReadUntilElement(StringTable2.Lookup(-2076405137)))
		{
			string localName = xmlReader.GetLocalName();
			if (localName == StringTable2.Lookup(-2076405095))
			{
				return xmlReader.ReadText();
			}
			if (localName == StringTable2.Lookup(-2076357074))
			{
				return xmlReader.ReadInt();
			}
		}
		return null;
	}
}
