/*
 * Reads WordML elements into a document under construction. ReadChildren walks the current
 * element's children and passes each one to ReadElement. ReadElement dispatches on the local name
 * to specialised readers and falls back to ReadChildren for unrecognised names, so unknown
 * wrappers are read through recursively. Nesting past the builder's depth limit draws a data-loss
 * warning instead of descending. ReadInlineContent swaps the builder's container for a scratch
 * paragraph while nested content is read.
 */
using ZenbeMex;

internal sealed class WordMlElementReader : ElementReaderBase
{
    private readonly ContentReader contentReader;

    internal WordMlElementReader(ContentReader d)
    {
        contentReader = d;
    }

    internal override void CloseContainer(DocumentBuilder3 d, CompositeNode e)
    {
        d.CloseContainer(e);
    }

    internal override void ReadChildren(DocumentBuilder3 d)
    {
        TokenReader3 @as = d.GetReader();
        @as.MoveToContent();
        string by = @as.GetLocalName();
        while (@as.ReadNext(by))
            ReadChild(d);
    }

    internal override void ReadChild(DocumentBuilder3 d)
    {
        ReadElement(d, null);
    }

    internal void ReadElement(DocumentBuilder3 d, LoadingNotifier e)
    {
        // Set only by the node-factory branch; when it is true, EndShape runs after the loading
        // notification.
        bool @do = false;
        TokenReader3 @as = d.GetReader();
        if (d.IsTooDeep())
        {
            d.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.WordML, StringTable.Get(1247577117));
        }
        else
        {
            string x = @as.GetLocalName();
            if (x == StringTable.Get(1247024177))
            {
                @do = ServiceLocator2.GetNodeFactory().Read(d);
            }
            else if (x == StringTable.Get(1247786753))
            {
                ContentWriter.Process(d);
            }
            else if (x == StringTable.Get(1247643736))
            {
                WordMlConverter.ProcessTable(d);
            }
            else if (x == StringTable.Get(1247568888))
            {
                d.SetMarker(true);
            }
            else if (x == StringTable.Get(1247386838))
            {
                d.SkipElement();
            }
            else if (x == StringTable.Get(1247036969))
            {
                ReadInlineContent(d);
            }
            else if (x == StringTable.Get(1247652016))
            {
                EditableRangeBuilder.WriteEditableRangeStart(d);
            }
            else if (x == StringTable.Get(1247652000))
            {
                EditableRangeBuilder.WriteEditableRangeEnd(d);
            }
            else if (x == StringTable.Get(1247258081))
            {
                // ReadSymbol fills the run's properties and returns the character, which becomes
                // the run's whole text.
                Run by = new Run(d.GetDocument());
                char @char = ElementVisitor4.ReadSymbol(@as, by.GetRunProperties());
                by.Text = @char.ToString();
                d.InsertNode(by, null);
            }
            else if (x == StringTable.Get(1247379934) || x == StringTable.Get(1247379936))
            {
                NodeVisitorBase.LinkHeaderFooter(d);
            }
            else
            {
                ReadChildren(d);
            }

            // The notifier, when given, is told after the element's content has been read, before
            // any shape is ended.
            if (e != null)
                e.NotifyLoading(@as.GetStream());

            if (@do)
                d.EndShape();
        }

        // Runs on both branches, including the too-deep one, so every ReadElement call ends with
        // exactly one EndElement.
        d.EndElement();
    }

    private void ReadInlineContent(DocumentBuilder3 d)
    {
        CompositeNode node = d.GetContainer();
        d.SetContainer(new Paragraph(d.GetDocument()));
        contentReader.Read(d);
        // Only the scratch paragraph's first child is inserted, with the saved container passed
        // alongside; restoring that container afterward sends later siblings back to the original
        // parent.
        d.InsertNode(d.GetContainer().FirstChild, node);
        d.SetContainer(node);
    }
}
