/*
 * Finds the custom XML part that holds bibliography data and loads its style, properties and
 * sources into a Bibliography instance. Every non-empty part is parsed in turn. A part counts when
 * its first name read matches the expected root. Because the loop keeps going, the last part that
 * parses wins: later matches overwrite both the returned part and the instance's contents. An
 * exception while reading a part is swallowed and counts as no match.
 */
using ZenbeMex;
using ZenbeMex.Bibliography;
using ZenbeMex.Markup;
using System.IO;

static class BibliographyLoader
{
    internal static CustomXmlPart FindBibliographyPart(ZenbeMex.Bibliography.Bibliography instance, Document doc)
    {
        CustomXmlPart result = null;
        foreach (CustomXmlPart part in doc.CustomXmlParts)
        {
            if (part.Data.Length != 0 && TryLoad(instance, part))
                result = part;
        }

        return result;
    }

    private static bool TryLoad(ZenbeMex.Bibliography.Bibliography instance, CustomXmlPart part)
    {
        try
        {
            return TryLoad(instance, part.Data);
        }
        catch
        {
            // A part that throws is treated as holding no bibliography; values already written
            // into the instance before the throw are not undone.
            return false;
        }
    }

    private static bool TryLoad(ZenbeMex.Bibliography.Bibliography instance, byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            BibliographyReader reader = new BibliographyReader(stream, true);
            return TryLoad(instance, reader);
        }
    }

    private static bool TryLoad(ZenbeMex.Bibliography.Bibliography instance, BibliographyReader reader)
    {
        // Rejects the part before anything on the instance is changed when the first name is not
        // the root name.
        if (reader.aavj() != StringTable.cgza(1247277899))
            return false;

        ReadDocumentProperties(instance, reader);
        ReadSources(instance, reader);
        return true;
    }

    private static void ReadDocumentProperties(ZenbeMex.Bibliography.Bibliography instance, BibliographyReader reader)
    {
        while (reader.aavb())
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247277893))
            {
                instance.BibliographyStyle = reader.aavm();
                continue;
            }

            if (name == StringTable.cgza(1247277865))
            {
                instance.fckt(reader.aavm());
                continue;
            }

            if (name != StringTable.cgza(1247146974))
                continue;

            instance.fcku(reader.aavm());
        }
    }

    private static void ReadSources(ZenbeMex.Bibliography.Bibliography instance, BibliographyReader reader)
    {
        // Sources are cleared before the root check, so an accepted part replaces the list rather
        // than adding to it, even if no source entries follow.
        instance.Sources.Clear();

        if (!reader.aaux(StringTable.cgza(1247277899)))
            return;

        // Reads until the end of the root name; only entries whose name matches the source entry
        // name become Source objects, and other names are passed over.
        while (!reader.aauz(StringTable.cgza(1247277899)))
        {
            if (reader.aavj() == StringTable.cgza(1247204075))
            {
                Source source = new Source(reader.aavg());
                instance.Sources.Add(source);
            }
        }
    }
}
