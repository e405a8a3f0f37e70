/// <summary>
/// Builds an XML manifest entry and adds it to the loader's items. The first pass sorts each item
/// into one of three groups: skipped, keyed by extension, or keyed by path. The manifest is then
/// written as extension entries, two fixed extension entries and finally path entries. The flag b
/// is passed straight to XmlEmitter.
/// </summary>
internal sealed class ManifestWriter2
{
    public static void WriteManifest(ProjectItemLoader a, bool b)
    {
        var byExtension = new AttributeMap();
        var byPath = new AttributeMap();
        // The collection is enumerated non-generically, so each element is cast to FileEntry and
        // the loop throws on any other element type.
        foreach (FileEntry entry in (System.Collections.IEnumerable)a.Items())
        {
            string name = entry.GetName();
            // These two names are skipped here because fixed extension entries for them are
            // written after the loop.
            if (name == ResourceStrings2.GetString(-923398918)
                || name == ResourceStrings2.GetString(-923402007))
            {
                continue;
            }
            if (name == ResourceStrings2.GetString(-923396762)
                || name == ResourceStrings2.GetString(-923398296)
                || name == ResourceStrings2.GetString(-923396714)
                || name == ResourceStrings2.GetString(-923396748)
                || name == ResourceStrings2.GetString(-923396796)
                || name == ResourceStrings2.GetString(-923396781)
                || name == ResourceStrings2.GetString(-923304377)
                || name == ResourceStrings2.GetString(-923396831)
                || name == ResourceStrings2.GetString(-923396801)
                || name == ResourceStrings2.GetString(-923398170)
                || name == ResourceStrings2.GetString(-923398237)
                || name == ResourceStrings2.GetString(-923398575))
            {
                // This uses the indexer, so two listed names with the same extension keep only the
                // last one.
                byExtension[(object)entry.GetExtension()] = (object)entry.GetName();
                continue;
            }
            // Every other item is listed by its own path.
            byPath.Add((object)entry.GetPath(), (object)entry.GetName());
        }
        // The manifest entry is created after the loop, so it never lists itself.
        var manifestEntry = new FileEntry(ResourceStrings2.GetString(-923396356), string.Empty);
        a.Items().fakg(manifestEntry);
        var writer = new XmlEmitter(manifestEntry.GetStream(), b);
        writer.StartDocument(ResourceStrings2.GetString(-923396399));
        writer.WriteAttribute(ResourceStrings2.GetString(-923396443), ResourceStrings2.GetString(-923396439));
        foreach (System.Collections.DictionaryEntry item in byExtension)
        {
            WriteExtensionEntry((string)item.Key, (string)item.Value, writer);
        }
        // These two fixed entries reuse the names skipped above, so each appears once no matter
        // how many matching items exist.
        WriteExtensionEntry(ResourceStrings2.GetString(-923402012), ResourceStrings2.GetString(-923402007), writer);
        WriteExtensionEntry(ResourceStrings2.GetString(-923402064), ResourceStrings2.GetString(-923398918), writer);
        foreach (System.Collections.DictionaryEntry item in byPath)
        {
            WritePathEntry((string)item.Key, (string)item.Value, writer);
        }
        writer.EndDocument();
    }
    private static void WriteExtensionEntry(string a, string b, XmlEmitter c)
    {
        c.WriteStartElement(ResourceStrings2.GetString(-923396490));
        c.WriteAttribute(ResourceStrings2.GetString(-923396488), a);
        c.WriteAttribute(ResourceStrings2.GetString(-923396536), b);
        c.WriteEndElement();
    }
    private static void WritePathEntry(string a, string b, XmlEmitter c)
    {
        c.WriteStartElement(ResourceStrings2.GetString(-923396570));
        c.WriteAttribute(ResourceStrings2.GetString(-923396553), a);
        c.WriteAttribute(ResourceStrings2.GetString(-923396536), b);
        c.WriteEndElement();
    }
}
