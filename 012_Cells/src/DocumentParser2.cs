/*
 * Reads a document part into an ItemDescriptor. One top-level element supplies Title from a nested
 * child. Another builds a SettingsBag whose entries are parsed by ParseEntry, which recurses for
 * nested entries into each entry's amil list. Unrecognised elements are passed to ajhx() and
 * ignored. Every level follows the same pattern: ajhq(), then NodeLookup.ReadToElement until it
 * returns false.
 */
using System;

internal sealed class DocumentParser2
{
    public static ItemDescriptor ParseDocument(Package package, string partName)
    {
        TokenReader reader = StreamFactory.OpenPart(package, partName, true);
        // When OpenPart gives null, this method also returns null, so callers get no descriptor at
        // all.
        if (reader == null)
        {
            return null;
        }
        reader.ajic();
        // When ajig() is true after ajic(), the element goes to ajhx() and null is returned
        // instead of a descriptor with empty fields.
        if (reader.ajig())
        {
            reader.ajhx();
            return null;
        }
        ItemDescriptor descriptor = new ItemDescriptor();
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string elementName = reader.ajii();
            if (elementName == StringPool.Lookup( -187815688))
            {
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup( -187815716))
                    {
                        // If this child repeats, each one overwrites Title, so the last one wins.
                        descriptor.Title = reader.ajia();
                    }
                    else
                    {
                        /* ignore other elements */
                        reader.ajhx();
                    }
                }
            }
            else if (elementName == StringPool.Lookup( -187815735))
            {
                reader.ajhq();
                // A new bag is made for each such element, so a repeated element replaces the
                // earlier bag and every entry already parsed into it.
                SettingsBag settings = new SettingsBag();
                descriptor.Settings = settings;
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup( -187815775))
                    {
                        ParseEntry(reader, settings.GetItems());
                    }
                    else
                    {
                        /* ignore other elements */
                        reader.ajhx();
                    }
                }
            }
            else
            {
                /* ignore other elements */
                reader.ajhx();
            }
        }
        return descriptor;
    }

    private static void ParseEntry(TokenReader reader, System.Collections.Generic.List<NodeEntry> entries)
    {
        NodeEntry entry = new NodeEntry();
        entry.amig = reader.ajho(StringPool.Lookup( -187707662), (string)null);
        // Index is set only when this attribute is present and non-empty; otherwise it keeps
        // NodeEntry's default. int.Parse throws FormatException on non-numeric text.
        string indexText = reader.ajho(StringPool.Lookup( -187815754), (string)null);
        if (!string.IsNullOrEmpty(indexText))
        {
            entry.Index = int.Parse(indexText);
        }
        reader.ajhq();
        while (NodeLookup.ReadToElement(reader))
        {
            string elementName = reader.ajii();
            if (elementName == StringPool.Lookup( -187815802))
            {
                reader.ajhq();
                while (NodeLookup.ReadToElement(reader))
                {
                    if (reader.ajii() == StringPool.Lookup( -187815716))
                    {
                        entry.Prefix = reader.ajia();
                    }
                    else
                    {
                        /* ignore other elements */
                        reader.ajhx();
                    }
                }
            }
            else if (elementName == StringPool.Lookup( -187815785))
            {
                // amik comes from an attribute, and ajhx() is then called on the element without
                // its children being read here.
                entry.amik = reader.ajho(StringPool.Lookup( -187815067), (string)null);
                reader.ajhx();
            }
            else if (elementName == StringPool.Lookup( -187815775))
            {
                // This is the same element name used for entries under settings. Nested ones go
                // into this entry's own amil list, to any depth.
                ParseEntry(reader, entry.amil);
            }
            else
            {
                /* ignore other elements */
                reader.ajhx();
            }
        }
        // The entry is added only after all its children are parsed, so its amil list is complete
        // before the parent joins entries.
        entries.Add(entry);
    }
}
