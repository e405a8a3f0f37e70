/*
 * Sorts the loader's items into two maps by name, creates a manifest entry, then writes an XML
 * document into that entry's stream. Names in a fixed set are recorded by extension, one reserved
 * name is skipped, and every other item is recorded by path. The output holds standard properties,
 * then two fixed properties, then custom properties, in that order.
 */
using System.Collections;

// Writes a manifest entry that lists the known and custom properties of the loaded items
internal static class ManifestWriter3
{
    public static void Write(ProjectItemLoader loader, bool indent)
    {
        AttributeMap attrs = new AttributeMap();
        AttributeMap customAttrs = new AttributeMap();

        foreach (FileEntry ep in loader.Items())
        {
            string s = ep.GetName();
            // This skipped name is the same value written as a fixed property below, so it appears
            // once in the output.
            if (s == ResourceStrings2.GetString(-923402007))
                continue;

            if (s == ResourceStrings2.GetString(-923396762)
                || s == ResourceStrings2.GetString(-923396748)
                || s == ResourceStrings2.GetString(-923396796)
                || s == ResourceStrings2.GetString(-923304377)
                || s == ResourceStrings2.GetString(-923396781)
                || s == ResourceStrings2.GetString(-923396801)
                || s == ResourceStrings2.GetString(-923396714)
                || s == ResourceStrings2.GetString(-923396831))
            {
                // Keyed by extension, while custom items below are keyed by path.
                attrs[ep.GetExtension()] = ep.GetName();
                continue;
            }

            customAttrs.Add(ep.GetPath(), ep.GetName());
        }

        // Created only after the loop, so the manifest itself is never sorted into either map.
        FileEntry manifest = new FileEntry(ResourceStrings2.GetString(-923396356), string.Empty);
        loader.Items().fakg(manifest);

        XmlEmitter writer = new XmlEmitter(manifest.GetStream(), indent);
        writer.StartDocument(ResourceStrings2.GetString(-923396399));
        writer.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923396439));

        foreach (DictionaryEntry entry in attrs)
            WriteProperty((string)entry.Key, (string)entry.Value, writer);

        WriteProperty(ResourceStrings2.GetString(-923402012), ResourceStrings2.GetString(-923402007), writer);
        WriteProperty(ResourceStrings2.GetString(-923402064), ResourceStrings2.GetString(-923398918), writer);

        foreach (DictionaryEntry entry in customAttrs)
            WriteCustomProperty((string)entry.Key, (string)entry.Value, writer);

        // Must run after every element write to finish the document begun above.
        writer.EndDocument();
    }

    private static void WriteProperty(string name, string value, XmlEmitter writer)
    {
        writer.WriteStartElement(ResourceStrings2.GetString(-923396490));
        writer.WriteAttribute(ResourceStrings2.GetString(-923396488), name);
        writer.WriteAttribute(ResourceStrings2.GetString(-923396536), value);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Differs from WriteProperty only in the element and name-attribute keys; both share the
    /// value-attribute key.
    /// </summary>
    private static void WriteCustomProperty(string name, string value, XmlEmitter writer)
    {
        writer.WriteStartElement(ResourceStrings2.GetString(-923396570));
        writer.WriteAttribute(ResourceStrings2.GetString(-923396553), name);
        writer.WriteAttribute(ResourceStrings2.GetString(-923396536), value);
        writer.WriteEndElement();
    }
}
