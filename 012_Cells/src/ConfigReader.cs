/// <summary>
/// Reads one settings section from a package part. It opens the part named by a pooled string and
/// returns null if the part is missing or its root is empty. Otherwise it scans the root's children
/// for the first matching element and copies the Name and Value attributes of that element's
/// matching children into a Section6.
/// </summary>
internal sealed class ConfigReader
{
	public static Section6 ParseSection(Package package)
	{
		TokenReader reader = StreamFactory.OpenPart(package, StringPool.Lookup(-187815641), true);
		if (reader == null)
		{
			return null;
		}
		reader.MoveToContent();
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return null;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.LocalName() == StringPool.Lookup(-187815416))
			{
				reader.ReadStartElement();
				Section6 section = new Section6();
				while (NodeLookup.ReadToElement(reader))
				{
					if (reader.LocalName() == StringPool.Lookup(-187815400))
					{
						Attribute4 attribute = new Attribute4();
						attribute.Name = reader.GetAttribute(StringPool.Lookup(-187815191), (string)null);
						attribute.Value = reader.GetAttribute(StringPool.Lookup(-187815175), (string)null);
						section.Attributes.Add(attribute);
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				// Returns at the first matching element, so any later siblings under the root are
				// never read.
				return section;
			}
		}
		reader.ReadEndElement();
		return null;
	}
}
