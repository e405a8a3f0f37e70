/*
 * Reads one paragraph element from the importer's reader into a new Paragraph, which is pushed as
 * the current container. Each child element is handled by its local name, and unknown ones are
 * skipped. Nested paragraph or table content is read into a temporary Body and then moved out, so
 * Accepts can recurse through ReadTextBoxContent. At the end the paragraph is normalized, its
 * properties are applied as a paragraph style, the container is popped, and the method returns
 * whether any child object read reported success.
 */
using System;
using ZenbeMex;

internal sealed class ParagraphReader : ItemFilter
{
    private readonly FontWriter3 fontWriter;
    private readonly FieldNodeVisitor fieldVisitor;

    internal ParagraphReader(FontWriter3 metaParser, FieldNodeVisitor shapeParser)
    {
        fontWriter = metaParser;
        fieldVisitor = shapeParser;
    }

    internal override bool Accepts(DocumentWriter3 importer)
    {
        bool receivedContext = false;
        Paragraph para = new Paragraph(importer.GetDocument());
        importer.PushContainer(para);

        importer.BeginContent();
        importer.ResetRunState();

        ReaderBase2 reader = importer.GetReader();
        // The loop stops at the end of the element named by this lookup; the same name, when met
        // as a child, starts a nested read below.
        while (reader.ReadUntilElementEnd(StringTable2.Lookup(-2076887490)))
        {
            if (ProcessShape(importer, para))
                receivedContext = true;
        }
        // Takes the current container rather than para itself, so the current container must be a
        // Paragraph at this point or the cast throws.
        ParagraphHelper2.Normalize((Paragraph)importer.GetCurrentContainer());

        importer.ApplyStyle((PropertyMap)para.GetParaPr(), StyleType.Paragraph);
        importer.PopContainer(NodeType.Paragraph);

        return receivedContext;
    }

    private static bool IsVmlElement(DocumentWriter3 importer)
    {
        return importer.IsVmlContext() && (importer.GetReader().GetLocalName() == StringTable2.Lookup(-2076316855) || importer.GetReader().GetLocalName() == StringTable2.Lookup(-2076316835));
    }

    private bool ProcessShape(DocumentWriter3 importer, Paragraph currentPara)
    {
        bool result = false;
        ReaderBase2 reader = importer.GetReader();
        // In a restricted context only the two VML element names are handled; any other child
        // raises a data-loss warning and returns false.
        if (importer.IsRestrictedContext() && (!IsVmlElement(importer)))
        {
            importer.Warn(WarningType.DataLoss, WarningSource.WordML, StringTable2.Lookup(-2076335487));
            return result;
        }

        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076316310))
        {
            // Only this branch can make the result true; the other handlers return nothing.
            result = fontWriter.ReadObject(importer, currentPara.GetParaPr(), currentPara.GetBreakRunPr());
        }
        else if (name == StringTable2.Lookup(-2076273591))
        {
            fontWriter.ReadControl(reader, currentPara.GetParaPr());
        }
        else if (name == StringTable2.Lookup(-2076403740))
        {
            EditableRangeInserter.InsertEditableRangeStart(importer);
        }
        else if (name == StringTable2.Lookup(-2076404204))
        {
            EditableRangeInserter.InsertEditableRangeEnd(importer);
        }
        else if (name == StringTable2.Lookup(-2076802111))
        {
            Run run = new Run(importer.GetDocument());
            // The symbol element becomes a one-character run, and the symbol's formatting is read
            // into the new run's properties.
            char symbol = BoolParser.ReadSymbol(reader, run.GetRunPr());
            run.Text = symbol.ToString();
            importer.AppendNode(run);
        }
        else if (name == StringTable2.Lookup(-2076395956) || name == StringTable2.Lookup(-2076887490))
        {
            ReadTextBoxContent(importer);
        }
        else
        {
            fieldVisitor.SkipElement(importer);
        }
        return result;
    }

    private void ReadTextBoxContent(DocumentWriter3 importer)
    {
        // The current container is saved and replaced by a fresh Body, so the nested content
        // collects there first.
        CompositeNode body = importer.GetCurrentContainer();
        importer.SetCurrentContainer(new Body(importer.GetDocument()));
        string name2 = importer.GetReader().GetLocalName();
        if (name2 == StringTable2.Lookup(-2076887490))
        {
            // A recursive read whose result is discarded, so objects inside nested content do not
            // affect the outer return value.
            Accepts(importer);
        }
        else if (name2 == StringTable2.Lookup(-2076395956))
        {
            TableHelper.ReadTable(importer);
        }
        else
        {
            // Only the two names checked by ProcessShape lead here, and any other name throws.
            throw new InvalidOperationException(StringTable2.Lookup(-2076661629));
        }

        // Passes the temporary Body's first child and the saved container's parent to MoveContent,
        // then restores the saved container.
        importer.MoveContent(importer.GetCurrentContainer().FirstChild, body.ParentNode);
        importer.SetCurrentContainer(body);
    }
}
