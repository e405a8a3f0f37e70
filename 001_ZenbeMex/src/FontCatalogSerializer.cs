/*
 * Round-trips font records through a tagged stream. The first ReadFonts overload actually writes.
 * It opens a root, a container and one element per record holding attributes and two nested string
 * lists, pairing each brdo(name) with a later brdo(). The second overload scans with a
 * BibliographyReader for the same root and container tags and rebuilds the records. It re-links
 * each record to a font collection by the collection name saved with it. Guid128 and CodePageSet
 * values travel as strings of 8 characters per part, parsed back by GetGuid and
 * GetForegoundCodePage.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes font records to an XML stream and reads them back.
/// </summary>
internal static class FontCatalogSerializer
{
    public static void ReadFonts(Stream stream, IEnumerable<FontRecord> descriptors)
    {
        TaggedWriter xmlWriter = new TaggedWriter(stream, true);
        xmlWriter.brdm(StringTable.cgza(1247149369));
        xmlWriter.brdp(StringTable.cgza(1247149411), StringTable.cgza(1247149407));
        xmlWriter.brdo(StringTable.cgza(1247149351));
        foreach (FontRecord descriptor in descriptors)
        {
            // Records with a null collection name are left out, since that name is the only key
            // the reader has for finding their collection again.
            if (descriptor.csvy().aihc().brkj() == null)
            {
                continue;
            }

            xmlWriter.brdo(StringTable.cgza(1247149333));
            xmlWriter.brdp(StringTable.cgza(1247149316), descriptor.cswg());
            xmlWriter.brdp(StringTable.cgza(1247149291), DateFormatter2.dwnx((int)descriptor.cswe()));
            xmlWriter.brdp(StringTable.cgza(1247149287), descriptor.cswf());
            xmlWriter.brdp(StringTable.cgza(1247149264), TextUtilities.ToHexString(descriptor.cswj().dkqx()));
            xmlWriter.brdp(StringTable.cgza(1247149251), GetFGuid(descriptor.cswk()));
            xmlWriter.brdp(StringTable.cgza(1247149239), GetFGuid(descriptor.cswl()));
            xmlWriter.brdp(StringTable.cgza(1247149210), DateFormatter2.dwnx(descriptor.cswd()));
            xmlWriter.brdp(StringTable.cgza(1247149206), DateFormatter2.dwnx(descriptor.cswb()));
            // The index is written only when cswb() is true, and the cast assumes csvy() is then a
            // ListEntry2, else InvalidCastException; the reader uses -1 when the index is absent.
            if (descriptor.cswb())
            {
                xmlWriter.brdp(StringTable.cgza(1247149186), DateFormatter2.dwnx(((ListEntry2)descriptor.csvy()).GetIndex()));
            }

            xmlWriter.brdp(StringTable.cgza(1247149171), DateFormatter2.dwnx(descriptor.cswc()));
            // Face name and style attributes appear only when cswc() is true, this time casting
            // csvy() to NamedFace.
            if (descriptor.cswc())
            {
                xmlWriter.brdp(StringTable.cgza(1247149153), ((NamedFace)descriptor.csvy()).dibk());
                // Each style flag is written only when set; the reader reads a missing flag as
                // false, so leaving out false values loses nothing.
                if (descriptor.cswn().GetBold())
                {
                    xmlWriter.brdp(StringTable.cgza(1247149133), DateFormatter2.dwnx(true));
                }

                if (descriptor.cswn().GetItalic())
                {
                    xmlWriter.brdp(StringTable.cgza(1247149097), DateFormatter2.dwnx(true));
                }

                if (descriptor.cswn().GetUnderline())
                {
                    xmlWriter.brdp(StringTable.cgza(1247149072), DateFormatter2.dwnx(true));
                }

                if (descriptor.cswn().GetStrikethrough())
                {
                    xmlWriter.brdp(StringTable.cgza(1247147005), DateFormatter2.dwnx(true));
                }
            }

            xmlWriter.brdp(StringTable.cgza(1247146974), descriptor.cswi());
            xmlWriter.brdp(StringTable.cgza(1247146952), DateFormatter2.dwnx((int)descriptor.cswm().crzo()));
            // DeserializeFontCollection later compares this name against each collection's
            // cbko().brkj().
            xmlWriter.brdp(StringTable.cgza(1247146939), descriptor.csvy().aihc().brkj());
            // The first list holds cswa() and the second csvz(); DeserializeItems reads them back
            // in that order as relationship ids and names.
            SerializeUniqueStringItems(xmlWriter, StringTable.cgza(1247146927), descriptor.cswa());
            SerializeUniqueStringItems(xmlWriter, StringTable.cgza(1247146889), descriptor.csvz());
            xmlWriter.brdo();
        }

        xmlWriter.brdo();
        xmlWriter.brdm();
    }

    /// <summary>
    /// Writes every item, empty strings included, as a child element with one attribute, and an
    /// empty collection still gives an empty container. The reader drops items without content, so
    /// empty strings do not come back.
    /// </summary>
    private static void SerializeUniqueStringItems(TaggedWriter writer, string collectionName, ICollection<string> items)
    {
        writer.brdo(collectionName);
        foreach (string item in items)
        {
            writer.brdo(StringTable.cgza(1247146869));
            writer.brdp(StringTable.cgza(1247146850), item);
            writer.brdo();
        }

        writer.brdo();
    }

    /// <summary>
    /// Passes the four Guid128 parts through dwov into the format string; GetGuid accepts only a
    /// result of exactly 32 characters, 8 per part.
    /// </summary>
    private static string GetFGuid(Guid128 schemeGuid)
    {
        return string.Format(StringTable.cgza(1247146846), DateFormatter2.dwov((int)schemeGuid.audg()), DateFormatter2.dwov((int)schemeGuid.audh()), DateFormatter2.dwov((int)schemeGuid.audi()), DateFormatter2.dwov((int)schemeGuid.audj()));
    }

    private static Guid128 GetGuid(string fGuid)
    {
        // A missing attribute arrives as string.Empty, and any length other than 32 gives
        // Guid128.audd instead of parsed parts.
        if (fGuid.Length != 32)
        {
            return Guid128.audd;
        }

        // Chunks start at 0, 8, 16 and 24, each eight characters, and go to the Guid128
        // constructor in that order.
        int a = DateFormatter2.dwov(fGuid.Substring(0, 8));
        uint b = (uint)DateFormatter2.dwov(fGuid.Substring(8, 8));
        uint c = (uint)DateFormatter2.dwov(fGuid.Substring(16, 8));
        uint d = (uint)DateFormatter2.dwov(fGuid.Substring(24, 8));
        return new Guid128((uint)a, b, c, d);
    }

    private static string GetFGuid(CodePageSet codePageGuid)
    {
        return string.Format(StringTable.cgza(1247028110), DateFormatter2.dwov((int)codePageGuid.cabr()), DateFormatter2.dwov((int)codePageGuid.cabs()));
    }

    private static CodePageSet GetForegoundCodePage(string fGuid)
    {
        // Same rule for code pages: exactly 16 characters, two 8-character parts, otherwise
        // CodePageSet.cabq.
        if (fGuid.Length != 16)
        {
            return CodePageSet.cabq;
        }

        int a = DateFormatter2.dwov(fGuid.Substring(0, 8));
        uint b = (uint)DateFormatter2.dwov(fGuid.Substring(8, 8));
        return new CodePageSet((uint)a, b);
    }

    public static ICollection<FontRecord> ReadFonts(Stream stream, IEnumerable<FontFamily2> fontCollections)
    {
        BibliographyReader reader = new BibliographyReader(stream);
        // Walks the root's children until one is the container; if none is found an empty list is
        // returned, never null.
        while (reader.aaux(StringTable.cgza(1247149369)))
        {
            if (reader.aavj() == StringTable.cgza(1247149351))
            {
                return DeserializeItems(reader, fontCollections);
            }
        }

        return new List<FontRecord>();
    }

    private static ICollection<FontRecord> DeserializeItems(BibliographyReader reader, IEnumerable<FontFamily2> fontCollections)
    {
        FontFamily2 fontCollection;
        ListEntryBase entry;
        List<FontRecord> list = new List<FontRecord>();
        // Each pass sees one child of the container, and a child with any tag other than the
        // record tag is skipped.
        while (reader.aaux(StringTable.cgza(1247149351)))
        {
            if (reader.aavj() != StringTable.cgza(1247149333))
            {
                continue;
            }

            string text = reader.aaux(StringTable.cgza(1247149316), string.Empty);
            string text2;
            bool flag;
            // Every attribute is read with a default, so a record missing one still loads with an
            // empty string, 0, false or, for the index, -1.
            System.Drawing.FontStyle fontStyle = (System.Drawing.FontStyle)reader.aaux(StringTable.cgza(1247149291), 0);
            text2 = reader.aaux(StringTable.cgza(1247149287), string.Empty);
            FamilyName familyName = new FamilyName(TextUtilities.FromHexString(reader.aaux(StringTable.cgza(1247149264), string.Empty)));
            Guid128 guid = GetGuid(reader.aaux(StringTable.cgza(1247149251), string.Empty));
            CodePageSet codePages = GetForegoundCodePage(reader.aaux(StringTable.cgza(1247149239), string.Empty));
            bool hasDefaultEncodingFlag = reader.aaux(StringTable.cgza(1247149210), false);
            bool supportsTrueType = reader.aaux(StringTable.cgza(1247149206), false);
            int index = reader.aaux(StringTable.cgza(1247149186), -1);
            flag = reader.aaux(StringTable.cgza(1247149171), false);
            string faceName = reader.aaux(StringTable.cgza(1247149153), string.Empty);
            TextStyleFlags styleFlags = null;
            if (flag)
            {
                bool bold = reader.aaux(StringTable.cgza(1247149133), false);
                bool italic = reader.aaux(StringTable.cgza(1247149097), false);
                bool underline = reader.aaux(StringTable.cgza(1247149072), false);
                bool strikethrough = reader.aaux(StringTable.cgza(1247147005), false);
                styleFlags = new TextStyleFlags(bold, italic, underline, strikethrough);
            }

            string alternativeName = reader.aaux(StringTable.cgza(1247146974), string.Empty);
            int fsType = reader.aaux(StringTable.cgza(1247146952), 0);
            string collectionName = reader.aaux(StringTable.cgza(1247146939), string.Empty);
            // Both nested lists are read before the skip test below, so a record that is dropped
            // has still been read through its lists.
            ICollection<string> embeddedDataRelationshipIds = DeserializeUniqueStringItems(reader, StringTable.cgza(1247146927));
            ICollection<string> embeddedDataNames = DeserializeUniqueStringItems(reader, StringTable.cgza(1247146889));
            fontCollection = DeserializeFontCollection(collectionName, fontCollections);
            // A record is dropped when no supplied collection carries its saved name, or when the
            // attribute read into text (written from cswg) has no content.
            if (fontCollection == null || !TextUtilities.HasContent(text))
            {
                continue;
            }

            // The flag read into supportsTrueType (written from cswb) takes precedence over flag
            // (written from cswc). A record saved with both set becomes a ListEntry2, one with
            // only flag a NamedFace, and one with neither a plain ListEntryBase.
            if (supportsTrueType)
            {
                entry = new ListEntry2(fontCollection.cbko(), index, text2);
            }
            else if (flag)
            {
                entry = new NamedFace(fontCollection.cbko(), faceName);
            }
            else
            {
                entry = new ListEntryBase(fontCollection.cbko());
            }

            // Constructor order differs from reading order: names come before relationship ids,
            // and text2 (from cswf) precedes text (from cswg).
            list.Add(new FontRecord(entry, text2, text, embeddedDataNames, embeddedDataRelationshipIds, fontStyle, hasDefaultEncodingFlag, fontCollection.cbkp(), alternativeName, familyName, guid, codePages, new FsTypeFlags((ushort)fsType), styleFlags));
        }

        return list;
    }

    /// <summary>
    /// Linear search for the first collection whose cbko().brkj() equals the name under ordinal,
    /// case-sensitive string equality; null when none matches.
    /// </summary>
    private static FontFamily2 DeserializeFontCollection(string collectionName, IEnumerable<FontFamily2> fontCollections)
    {
        foreach (FontFamily2 fontCollection in fontCollections)
        {
            if (fontCollection.cbko().brkj() == collectionName)
            {
                return fontCollection;
            }
        }

        return null;
    }

    /// <summary>
    /// No deduplication happens here: every item with content is kept in reading order, duplicates
    /// included, and children with other tags are skipped.
    /// </summary>
    private static ICollection<string> DeserializeUniqueStringItems(BibliographyReader reader, string collectionName)
    {
        List<string> list = new List<string>();
        while (reader.aaux(collectionName))
        {
            if (reader.aavj() != StringTable.cgza(1247146869))
            {
                continue;
            }

            string text = reader.aaux(StringTable.cgza(1247146850), string.Empty);
            if (TextUtilities.HasContent(text))
            {
                list.Add(text);
            }
        }

        return list;
    }
}
