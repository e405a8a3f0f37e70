/*
 * Reads the package's main part by walking the root's children: one expected child is handed to
 * ReadItems, and any other child is warned about and skipped. ReadItems collects that element's
 * attributes and its expected children's attributes into a NodeCollection3 and applies it to the
 * document settings. The reading-started flag is set on the builder only once the part reader
 * exists.
 */
using ZenbeMex;

/// <summary>
/// Helper class for reading a part of a DOCX package.
/// </summary>
internal static class DocxNodeProcessor
{
    /// <summary>
    /// Reads the root element of the part.
    /// </summary>
    /// <param name="context">Reading context.</param>
    internal static void ProcessDocument(ReaderContext context)
    {
        ReaderBase2 reader = context.OpenPartReader(context.GetPackageInfo().GetMainPartName());

        // The part is missing.
        if (reader == null)
            return;

        context.GetBuilder().SetReadingStarted(true);

        // ReadItems walks the children of the element matched below, so the same lookup key serves
        // as the child name here and as the parent name there.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076998789)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076406834))
            {
                ReadItems(context);
            }
            else
            {
                WarnUnexpectedContent(reader);
                reader.SkipToEnd();
            }
        }

        // Reached only when a reader was opened; the early return above has nothing to close.
        context.ClosePartReader();
    }

    private static void ReadItems(ReaderContext context)
    {
        ReaderBase2 reader = context.GetCurrentReader();
        NodeCollection3 items = new NodeCollection3();

        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076771821))
                items.SetValue(reader.GetValue());
            else
                WarnUnexpectedContent(reader);
        }

        // Moves the reader from the attributes back to the element, so the child loop starts from
        // it.
        reader.MoveToElement();

        while (reader.MoveToNextChild(StringTable2.Lookup(-2076406834)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076406791))
            {
                ReadItemAttributes(items, reader);
            }
            else
            {
                WarnUnexpectedContent(reader);
                reader.SkipToEnd();
            }
        }

        // Settings are applied once, after every attribute and child has been read.
        context.GetDocument().GetSettings().Apply(items);
    }

    private static void ReadItemAttributes(NodeCollection3 items, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076406802))
                items.SetValue(EnumStringConverter.ParseRevisionView(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076357382))
                items.SetName(reader.GetValue());
            else
                WarnUnexpectedContent(reader);
        }
    }

    private static void WarnUnexpectedContent(ReaderBase2 reader)
    {
        reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, string.Format(StringTable2.Lookup(-2076794710), reader.GetLocalName()));
    }
}
