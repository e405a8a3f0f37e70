/// <summary>
/// Writes a page-setup element for the owner's drawing shape: fixed attributes, the shape's paper
/// size and a nested margins element containing two four-value margin elements.
/// </summary>
internal sealed class PageSetupWriter : ElementWriterBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PageSetupSource source;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DrawingShape shape;

    internal PageSetupWriter(PageSetupSource owner)
    {
        source = owner;
        // The shape is captured once here, so WriteElement does not see a later change to
        // source.Shape.
        shape = source.Shape;
    }

    internal override void WriteElement(TextWriter writer)
    {
        writer.StartElement(StringTable.Get(-1669784058));
        writer.WriteAttribute(StringTable.Get(-1669784037), StringTable.Get(-1669784023));
        writer.WriteAttribute(StringTable.Get(-1669449271), string.Empty);
        writer.WriteAttribute(StringTable.Get(-1669449251), string.Empty);
        writer.WriteAttribute(StringTable.Get(-1669783963), ColorFormatter.Format(shape.GetPaperSize()));
        writer.WriteAttribute(StringTable.Get(-1669783949), StringTable.Get(-1669481250));
        WriteMargins(writer);
        writer.EndElement();
    }

    private void WriteMargins(TextWriter writer)
    {
        // GetMargins must return at least eight values, because indices 0 to 7 are read.
        int[] margins = shape.GetMargins();
        int value0 = margins[0];
        int value1 = margins[1];
        int value2 = margins[2];
        int value3 = margins[3];
        int value4 = margins[4];
        int value5 = margins[5];
        int value6 = margins[6];
        int value7 = margins[7];

        writer.StartElement(StringTable.Get(-1669783939));
        // Both centering writes two attributes with the same value. Horizontal writes only the
        // second of them, and any other centering writes neither.
        if (shape.GetCentering() == PageCentering.Both)
        {
            writer.WriteAttribute(StringTable.Get(-1669783668), StringTable.Get(-1669481250));
            writer.WriteAttribute(StringTable.Get(-1669783656), StringTable.Get(-1669481250));
        }
        else if (shape.GetCentering() == PageCentering.Horizontal)
        {
            writer.WriteAttribute(StringTable.Get(-1669783656), StringTable.Get(-1669481250));
        }

        // Margins are passed out of index order. The first element gets indices 2, 0, 3 and 1, and
        // the second gets 6, 4, 7 and 5, which become its four attributes in that order.
        WriteMarginElement(writer, StringTable.Get(-1669783642), value2, value0, value3, value1);
        WriteMarginElement(writer, StringTable.Get(-1669783627), value6, value4, value7, value5);

        writer.EndElement();
    }

    private void WriteMarginElement(TextWriter writer, string name, int first, int second, int third, int fourth)
    {
        writer.StartElement(name);
        writer.WriteAttribute(StringTable.Get(-1669436867), ColorFormatter.Format(first));
        writer.WriteAttribute(StringTable.Get(-1669375552), ColorFormatter.Format(second));
        writer.WriteAttribute(StringTable.Get(-1669783618), ColorFormatter.Format(third));
        writer.WriteAttribute(StringTable.Get(-1669783602), ColorFormatter.Format(fourth));
        writer.EndElement();
    }
}
