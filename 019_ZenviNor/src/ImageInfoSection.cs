/*
 * Writes a section for a character table: first an outer entry block, then the output of a
 * HeaderWriter6 built over the same context and table. Export installs the cipher, writes the
 * record and opens a block. It then writes keyed entries, including the table's font name, an
 * alignment name, the header's format index and a 1000-entry lookup string, followed by a nested
 * block. Both blocks are closed and a footer is written before the header writer adds its own
 * output.
 */
using System;

internal sealed class ImageInfoSection : ContextualItem
{
    private readonly CharacterTableWriter characterTable;

    private readonly HeaderWriter6 header;

    internal ImageInfoSection(ConversionContext context, CharacterTableWriter table) : base(context)
    {
        characterTable = table;
        header = new HeaderWriter6(context, table);
    }

    public override void Export(OffsetTableWriter serializer)
    {
        // The cipher is installed before anything for this section is written.
        serializer.SetCipher(ResolveAccessor());
        serializer.WriteRecord(this);
        serializer.WriteOpenMarker();
        serializer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922784977));
        serializer.WriteEntry(ResourceStrings2.GetString(-922785159), GetAlignmentName());
        serializer.WriteEntry(ResourceStrings2.GetString(-922783781), string.Format(ResourceStrings2.GetString(-922784973), characterTable.FontName()));
        serializer.WriteEntry(ResourceStrings2.GetString(-922783829), ResourceStrings2.GetString(-922783816));
        serializer.WriteEntry(ResourceStrings2.GetString(-922783864), header.FormatIndex());
        // This 1000 matches the count passed to BuildLookupString on the next line.
        serializer.WriteEntry(ResourceStrings2.GetString(-922783902), 1000);
        serializer.WriteEntry(ResourceStrings2.GetString(-922783896), characterTable.BuildLookupString(1000));
        // A raw key opens the nested block, which holds two named text entries and a zero-valued
        // entry.
        serializer.WriteRaw(ResourceStrings2.GetString(-922783873));
        serializer.WriteOpenMarker();
        serializer.WriteNamedText(ResourceStrings2.GetString(-922783927), ResourceStrings2.GetString(-922783911), true);
        serializer.WriteNamedText(ResourceStrings2.GetString(-922783958), ResourceStrings2.GetString(-922783942), true);
        serializer.WriteEntry(ResourceStrings2.GetString(-922783986), 0);
        // The first close ends the nested block and the second ends the outer block opened after
        // WriteRecord.
        serializer.WriteCloseMarker();
        serializer.WriteCloseMarker();
        serializer.WriteFooter();
        // The header writer's output comes after this section's footer, outside both blocks.
        header.Export(serializer);
    }

    private string GetAlignmentName()
    {
        // Left and Center share one name and Right gets another. Any other kind falls through to
        // the InvalidOperationException.
        switch (characterTable.GetKind2())
        {
            case HeaderKind2.Left:
            case HeaderKind2.Center:
                return ResourceStrings2.GetString(-922783972);
            case HeaderKind2.Right:
                return ResourceStrings2.GetString(-922787608);
        }
        throw new InvalidOperationException(ResourceStrings2.GetString(-922787644));
    }
}
