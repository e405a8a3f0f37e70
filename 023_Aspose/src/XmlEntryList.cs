using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

/// <summary>
/// Collection of EntryInfo items that renders itself as one XML string by appending resource-string
/// fragments around each entry's values, in collection order.
/// </summary>
internal sealed class XmlEntryList : Collection<EntryInfo>
{
	public XmlEntryList()
	{
	}

	public string ToXml()
	{
		StringBuilder builder = new StringBuilder(ResourceStrings.GetString(-1405786008));
		builder.Append(ResourceStrings.GetString(-1405785699));
		// Each entry writes an opening fragment, then its Title, IsVisible, Label, ByteLength,
		// Price, StartOffset and Path pieces in that fixed order, then two closing fragments. An
		// empty collection yields only the outer text.
		foreach (EntryInfo entry in this)
		{
			builder.Append(ResourceStrings.GetString(-1405785832));
			// The Title, Label and Path fragments are omitted when null, while the other four
			// values are always written.
			if (entry.Title != null)
			{
				builder.Append(ResourceStrings.GetString(-1405785807) + entry.Title + ResourceStrings.GetString(-1405785769));
			}
			// XmlConvert.ToString formats values without regard to the current culture, so true
			// becomes "true".
			builder.Append(ResourceStrings.GetString(-1405785750) + XmlConvert.ToString(entry.IsVisible) + ResourceStrings.GetString(-1405785460));
			if (entry.Label != null)
			{
				builder.Append(ResourceStrings.GetString(-1405785425) + entry.Label + ResourceStrings.GetString(-1405785424));
			}
			builder.Append(ResourceStrings.GetString(-1405785406) + XmlConvert.ToString(entry.ByteLength) + ResourceStrings.GetString(-1405785380));
			builder.Append(ResourceStrings.GetString(-1405785353) + XmlConvert.ToString(entry.Price) + ResourceStrings.GetString(-1405785596));
			builder.Append(ResourceStrings.GetString(-1405785582) + XmlConvert.ToString(entry.StartOffset) + ResourceStrings.GetString(-1405785555));
			if (entry.Path != null)
			{
				builder.Append(ResourceStrings.GetString(-1405785531) + entry.Path + ResourceStrings.GetString(-1405785518));
			}
			builder.Append(ResourceStrings.GetString(-1405785504));
			builder.Append(ResourceStrings.GetString(-1405785479));
		}
		builder.Append(ResourceStrings.GetString(-1405785185));
		return builder.ToString();
	}
}
