/*
 * Builds one paragraph node from the current input element and inserts it into the document being
 * built. Process pushes the new paragraph as the builder's container, lets the element visitor
 * fill it, inserts it, and applies any stacked styles. It then reads the paragraph's attributes
 * and child elements from the builder's token reader before popping the container. The container
 * stack and the style stacks belong to the builder and are shared, so every push here needs its
 * matching pop.
 */
using ZenbeMex;

internal sealed class ParagraphFieldProcessor : ParagraphVisitor
{
    private readonly CommandDispatcher commandDispatcher;
    private readonly ChangeRecorder changeRecorder;

    internal ParagraphFieldProcessor(CommandDispatcher commandDispatcher, ChangeRecorder changeRecorder)
    {
        this.commandDispatcher = commandDispatcher;
        this.changeRecorder = changeRecorder;
    }

    /// <summary>
    /// Returns the result of the last command-dispatch child; earlier dispatch results are
    /// overwritten, and the result stays false when no such child occurs.
    /// </summary>
    internal override bool Process(DocumentBuilder3 processor)
    {
        bool result = false;

        Paragraph para = new Paragraph(processor.GetDocument());
        // Pushed before the visit so the visitor runs while this paragraph is the current
        // container; the PopContainer call at the end must balance it.
        processor.PushContainer(para);

        ElementVisitor4.Visit(processor, new PropertyBag4());

        // End the current styles and run before inserting the paragraph.
        processor.FlushStyles();
        processor.FlushRun();

        processor.InsertNode(para);

        // The run style stack is popped along with the paragraph stack without a count check of
        // its own, so the two stacks are expected to stay in step.
        if (processor.ParagraphStyles.Count() > 0)
        {
            processor.ParagraphStyles.ApplyTo(para.GetParagraphProperties());
            processor.RunStyles.ApplyTo(para.GetRunProperties());
            processor.ParagraphStyles.Pop();
            processor.RunStyles.Pop();
        }

        if (!processor.GetSettings().IgnoreAttributes())
        {
            ApplyAttributes(processor, para);
        }

        TokenReader3 reader = processor.CurrentContext();
        // ApplyAttributes has already moved the reader through the attributes, so the
        // child-element loop starts only after this reset.
        reader.Reset();
        while (reader.MoveToNextElement(StringTable.Get(1247024177)))
        {
            string name = reader.GetName();
            if (name == StringTable.Get(1247593286))
            {
                result = commandDispatcher.Dispatch(processor, para.GetParagraphProperties(), para.GetRunProperties());
            }
            else if (name == StringTable.Get(1247595861))
            {
                ServiceLocator.GetBookmarkProcessor().Process(processor, para.GetRunProperties());
            }
            else
            {
                changeRecorder.Record(processor);
            }
        }

        processor.ApplyStyle(para.GetParagraphProperties(), StyleType.Paragraph);
        // Clears any level set by the level attribute in ApplyAttributes and points the reader
        // back at the builder's current node.
        reader.SetLevel(0);
        reader.SetNode(processor.CurrentNode());
        // The cast relies on the current node still being the paragraph pushed above, which holds
        // while pushes and pops stay balanced.
        LayoutUpdater.Update((Paragraph)processor.CurrentNode());
        processor.PopContainer(NodeType.Paragraph);

        return result;
    }

    /// <summary>
    /// Each attribute name is compared with ordinal string equality, the first matching branch
    /// handles it, and unknown names are ignored. An int.MinValue result from ParseInt is treated
    /// as no value and skipped.
    /// </summary>
    private static void ApplyAttributes(DocumentBuilder3 processor, Paragraph para)
    {
        TokenReader3 reader = processor.CurrentContext();
        while (reader.MoveToNextAttribute())
        {
            string key = reader.GetName();
            if (key == null)
            {
                continue;
            }

            if (key == StringTable.Get(1247568639))
            {
                int marginLeft = ContentFormatter.ParseInt(reader.GetValue());
                // Only a positive margin acts, so zero, negative values and the int.MinValue
                // no-value result all leave the paragraph where it is.
                if (marginLeft > 0)
                {
                    (processor as DocumentLoader5).MoveParagraphOutOfComment(marginLeft, para);
                }
            }
            else if (key == StringTable.Get(1247653174))
            {
                int textIndent = ContentFormatter.ParseInt(reader.GetValue());
                if (textIndent != int.MinValue)
                {
                    para.SetTextIndent(textIndent);
                }
            }
            else if (key == StringTable.Get(1247653139))
            {
                int right = ContentFormatter.ParseInt(reader.GetValue());
                if (right != int.MinValue)
                {
                    para.GetRunProperties().SetAttr(30, right);
                }
            }
            else if (key == StringTable.Get(1247653133))
            {
                int rightIndent = ContentFormatter.ParseInt(reader.GetValue());
                if (rightIndent != int.MinValue)
                {
                    para.GetParagraphProperties().SetAttr(1580, rightIndent);
                }
            }
            else if (key == StringTable.Get(1247653113))
            {
                int leftIndent = ContentFormatter.ParseInt(reader.GetValue());
                if (leftIndent != int.MinValue)
                {
                    para.GetRunProperties().SetAttr(40, leftIndent);
                }
            }
            else if (key == StringTable.Get(1247653109))
            {
                int level = ContentFormatter.ParseInt(reader.GetValue());
                if (level != int.MinValue)
                {
                    reader.SetLevel(level);
                }
            }
        }
    }
}
