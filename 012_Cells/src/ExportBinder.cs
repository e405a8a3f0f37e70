/*
 * Reads child elements from a TokenReader into the properties of the shared SectionCollection,
 * turning each element whose name matches one pooled string into a CachedEntry filled from its
 * Timestamp, Data, Version and Key attributes.
 */
using System;
internal sealed class ExportBinder
{
	private SectionCollection sections;

	internal ExportBinder(SectionCollection sections)
	{
		this.sections = sections;
	}

	internal void ReadEntries(TokenReader reader)
	{
		reader.ajic();
		if (reader.ajig())
		{
			return;
		}
		reader.ajhq();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.ajii() == StringPool.Lookup(-188005648))
			{
				CachedEntry entry = new CachedEntry();
				// The entry is added before its attributes are read, so an element without
				// attributes still adds an entry holding default values.
				sections.properties.pro(entry);
				if (reader.ajif())
				{
					while (reader.ajie())
					{
						string name = reader.ajii();
						if (name == StringPool.Lookup(-187747962))
						{
							entry.Timestamp = TextHelper.ParseTimestamp(reader.ajil());
						}
						else if (name == StringPool.Lookup(-188006976))
						{
							entry.Data = reader.ajip().ToByteArray();
						}
						else if (name == StringPool.Lookup(-187707662))
						{
							entry.Version = reader.ajho(0);
						}
						else if (name == StringPool.Lookup(-187747854))
						{
							entry.Key = reader.ajiq();
						}
					}
					reader.ajid();
				}
			}
			reader.ajhx();
		}
	}
}
