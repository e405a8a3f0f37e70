/*
 * Reports a license state and checks an XML file against a fixed structure. GetLicenseState
 * combines static checks on the application, the encoding limit, the expiry date and a meter into
 * Licensed or Evaluation. ValidateFile goes from the document element to a section and then to a
 * list inside it, and maps each item's text through the static nameMappings pairs. It throws
 * InvalidOperationException unless the text of the section's version element equals one of two
 * accepted strings.
 */
using System;
using System.Xml;

internal sealed class XmlNameMapper
{
	/// <summary>
	/// GetLicenseState needs this to be non-null before its direct license checks can succeed.
	/// </summary>
	internal static XmlNameMapper instance;

	/// <summary>
	/// Five key-to-value pairs that ValidateFile searches in order; the first key equal to an
	/// item's text wins.
	/// </summary>
	internal static readonly NameMapping[] nameMappings = new NameMapping[]
	{
		new NameMapping(ResourceStrings2.GetString(-923415857), ResourceStrings2.GetString(-923415843)),
		new NameMapping(ResourceStrings2.GetString(-923415894), ResourceStrings2.GetString(-923415929)),
		new NameMapping(ResourceStrings2.GetString(-923415916), ResourceStrings2.GetString(-923415955)),
		new NameMapping(ResourceStrings2.GetString(-923415941), ResourceStrings2.GetString(-923415981)),
		new NameMapping(ResourceStrings2.GetString(-923416017), ResourceStrings2.GetString(-923416006))
	};

	/// <summary>
	/// Returns Licensed when instance is set, LicenseType is Licensed, EncodingState2.GetLimit() is
	/// not 4096 and ExpiryDate is not earlier than now. If any of these checks fails, the result
	/// comes from LicenseMeter.GetLicenseState(): Ok gives Licensed and any other result gives
	/// Evaluation. When all four checks pass, the meter is never called.
	/// </summary>
	public static CompressionType4 GetLicenseState()
	{
		if (!(instance != null && AppInfo2.LicenseType == CompressionType4.Licensed && EncodingState2.GetLimit() != 4096 && !(AppInfo2.ExpiryDate < DateTime.Now) ? false : LicenseMeter.GetLicenseState() == MetaResult.Ok))
		{
			return CompressionType4.Licensed;
		}
		return CompressionType4.Evaluation;
	}

	private void ValidateFile(string path)
	{
		XmlDocument document = new XmlDocument();
		// With XmlResolver set to null, Load does not fetch external resources such as DTDs that
		// the file references.
		document.XmlResolver = null;
		document.Load(path);
		XmlElement documentElement = document.DocumentElement;
		XmlNodeList elements = documentElement.GetElementsByTagName(ResourceStrings2.GetString(-923395565));
		// Each level uses only the first match. GetElementsByTagName searches all descendants, not
		// only direct children.
		XmlElement section = elements.Count > 0 ? (XmlElement)elements[0] : null;
		elements = section.GetElementsByTagName(ResourceStrings2.GetString(-923415756));
		XmlElement list = elements.Count > 0 ? (XmlElement)elements[0] : null;
		XmlNodeList items = list.GetElementsByTagName(ResourceStrings2.GetString(-923415803));
		string[] names = new string[items.Count];
		for (int index = 0; index < items.Count; index++)
		{
			string text = items[index].InnerText;
			string mapped = text;
			// Linear search using case-sensitive ordinal string.Equals. Text that matches no key
			// is kept as it is.
			for (int mappingIndex = 0; mappingIndex < nameMappings.Length; mappingIndex++)
			{
				if (text.Equals(nameMappings[mappingIndex].key))
				{
					mapped = nameMappings[mappingIndex].value;
					break;
				}
			}
			names[index] = mapped;
		}
		elements = section.GetElementsByTagName(ResourceStrings2.GetString(-923415785));
		XmlElement versionElement = elements.Count > 0 ? (XmlElement)elements[0] : null;
		// A missing version element gives empty text, which is then checked like any other value.
		string version = versionElement != null ? versionElement.InnerText : string.Empty;
		// Only the two accepted version strings pass; any other text throws
		// InvalidOperationException with a resource message.
		if (!version.Equals(ResourceStrings2.GetString(-923420891)) && !version.Equals(ResourceStrings2.GetString(-923420878)))
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923420863));
		}
	}

	/// <summary>
	/// Immutable key/value pair used for the entries of nameMappings.
	/// </summary>
	internal struct NameMapping
	{
		internal readonly string key;

		internal readonly string value;

		internal NameMapping(string key, string value)
		{
			this.key = key;
			this.value = value;
		}
	}
}
