/// <summary>
/// Reads VBA project parts from a package into context.fkfu. ExtractVbaProject first loads the
/// project entry and parses it as a compound document for the document. Only when that entry exists
/// does it go on. It then loads a second related entry as a length-prefixed byte buffer, which is
/// applied when the document has a VbaProject. Finally it parses a related XML entry whose children
/// set a combined flag value and VbaProject settings.
/// </summary>
internal sealed class VbaProjectExtractor
{
    internal static void ExtractVbaProject(PackageContext context)
    {
        ArchiveEntry entry = LoadProjectEntry(context);
        if (entry != null)
        {
            if (context.fkfu.VbaProject != null)
            {
                // ReadProjectData returns null when its related entry is missing, and that null is
                // still passed to fjay.
                context.fkfu.VbaProject.fjay(ReadProjectData(context, entry));
            }

            ReadProjectXml(context, entry);
        }
    }

    private static ArchiveEntry LoadProjectEntry(PackageContext context)
    {
        // Related entries are looked up by akhm with a parent entry and a name from akhl; a
        // missing entry ends that step with null.
        ArchiveEntry entry = context.akhm(context.akig(), context.akhl().aihi());
        if (entry == null)
        {
            return null;
        }

        CompoundDocument compoundDocument = new CompoundDocument(entry.enhm());
        context.fkfu.fcuv(compoundDocument.dljk(), null);
        return entry;
    }

    private static byte[] ReadProjectData(PackageContext context, ArchiveEntry projectEntry)
    {
        ArchiveEntry entry = context.akhm(projectEntry, context.akhl().aihp());
        if (entry == null)
        {
            return null;
        }

        int length = (int)entry.enhm().Length;
        // The buffer has an 8-byte header before the data: ctkr writes the length at offset 0 and
        // 8 at offset 4. For example, a 100-byte entry gives a 108-byte array with the data in
        // bytes 8 to 107.
        byte[] array = new byte[8 + length];
        ArrayUtil2.ctkr(length, array, 0);
        ArrayUtil2.ctkr(8, array, 4);
        StreamUtil.ReadExactly(entry.enhm(), array, 8, length);
        return array;
    }

    private static void ReadProjectXml(PackageContext context, ArchiveEntry projectEntry)
    {
        ArchiveEntry entry = context.akhm(projectEntry, context.akhl().aiho());
        if (entry == null)
        {
            return;
        }

        ReaderBase2 reader = new ReaderBase2(entry.enhm());
        // Children of the root are dispatched by local name; any other child is skipped with
        // SkipToEnd so the reader stays in step.
        while (reader.bcub(StringTable2.Lookup(-2076398088)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076398125))
            {
                ReadFlagElements(reader, context.fkfu);
            }
            else if (reader.GetLocalName() == StringTable2.Lookup(-2076398141))
            {
                ReadSettingElements(reader, context.fkfu);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadFlagElements(XmlReaderWrapper reader, ZenbeMex.Document document)
    {
        // Starts at zero, so an element with no recognized children passes 0 to fcuv. Each
        // recognized name ORs in one flag, so repeated names are harmless.
        ColumnSpacingKind flags = 0;
        while (reader.bcub(StringTable2.Lookup(-2076398125)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076398098))
            {
                flags |= ColumnSpacingKind.fawr;
            }
            else if (name == StringTable2.Lookup(-2076398564))
            {
                flags |= ColumnSpacingKind.fawt;
            }
            else if (name == StringTable2.Lookup(-2076398538))
            {
                flags |= ColumnSpacingKind.fawu;
            }
            else if (name == StringTable2.Lookup(-2076398591))
            {
                flags |= ColumnSpacingKind.fawv;
            }
            else if (name == StringTable2.Lookup(-2076398502))
            {
                flags |= ColumnSpacingKind.fawx;
            }
            else if (name == StringTable2.Lookup(-2076398523))
            {
                flags |= ColumnSpacingKind.fawz;
            }
            else if (name == StringTable2.Lookup(-2076398489))
            {
                flags |= ColumnSpacingKind.fbdr;
            }
            else if (name == StringTable2.Lookup(-2076398401))
            {
                flags |= ColumnSpacingKind.fbds;
            }
            else if (name == StringTable2.Lookup(-2076398378))
            {
                flags |= ColumnSpacingKind.fbdt;
            }
            else if (name == StringTable2.Lookup(-2076398357))
            {
                flags |= ColumnSpacingKind.fbdu;
            }
            else if (name == StringTable2.Lookup(-2076397809))
            {
                flags |= ColumnSpacingKind.fbdv;
            }
            else if (name == StringTable2.Lookup(-2076397771))
            {
                flags |= ColumnSpacingKind.fbdx;
            }
            else if (name == StringTable2.Lookup(-2076397757))
            {
                flags |= ColumnSpacingKind.fbdz;
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        // The combined flags are handed to the document once, after the loop.
        document.fcuv(flags);
    }

    private static void ReadSettingElements(XmlReaderWrapper reader, ZenbeMex.Document document)
    {
        while (reader.bcub(StringTable2.Lookup(-2076398141)))
        {
            // Only one named child element is read; its attributes are handled by
            // ReadSettingAttributes.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076397724))
            {
                ReadSettingAttributes(reader, document);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadSettingAttributes(XmlReaderWrapper reader, ZenbeMex.Document document)
    {
        while (reader.HasAttributes())
        {
            // Only the attribute with the matching local name is used, and its value reaches fjay
            // only when the document has a VbaProject.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076914704))
            {
                if (document.VbaProject != null)
                {
                    document.VbaProject.fjay(reader.GetValue());
                }
            }
        }
    }
}
