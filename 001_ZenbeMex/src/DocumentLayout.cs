/*
 * Reads the current word from the writer's lexeme reader and dispatches it by comparing it with
 * looked-up string constants; the first match wins. Each match goes to a helper. A group word is
 * built inside a temporary paragraph, and that paragraph's first child is spliced into the current
 * node. Any other word is consumed by ProcessRemaining, which repeats ProcessToken while bcub
 * accepts the word it started on.
 */
using ZenbeMex;

internal sealed class DocumentLayout : TokenHandlerBase2
{
    private readonly FieldNodeVisitor fieldVisitor;

    internal DocumentLayout(FieldNodeVisitor builder)
    {
        fieldVisitor = builder;
    }

    internal override void InsertNode(DocumentWriter3 appender, CompositeNode node)
    {
        appender.dzas(node);
    }

    internal override void ProcessRemaining(DocumentWriter3 appender)
    {
        // The word is captured once, after bcue, and passed to bcub on every pass. Each iteration
        // handles one token through ProcessToken until bcub returns false.
        ReaderBase2 lexemeEx = appender.akhr();
        lexemeEx.bcue();

        string text = lexemeEx.bcun();

        while (lexemeEx.bcub(text))
            ProcessToken(appender);
    }

    internal override void ProcessToken(DocumentWriter3 appender)
    {
        ReadNode(appender, null);
    }

    /// <summary>
    ///     Performs the real work of processing the lexeme.
    /// </summary>
    internal void ReadNode(DocumentWriter3 appender, ElementHandler2 exemplyarnoyeSkhemoy)
    {
        ReaderBase2 lexemeEx = appender.akhr();

        var notifyUnknownWord = false;
        // When akhz is true, only a DataLoss warning is raised and no word is dispatched; dzax
        // still runs at the end on both paths.
        if (appender.akhz())
        {
            appender.dzap(WarningType.DataLoss, WarningSource.WordML,
                "The picture frame is not supported in textboxes.");
        }
        else
        {
            string word = lexemeEx.bcun();
            if (word == StringTable2.Lookup(-2076887490))
                notifyUnknownWord = NodeListener.bvnr().afka(appender);
            else if (word == StringTable2.Lookup(-2076395956))
                TableHelper.beyh(appender);
            else if (word == StringTable2.Lookup(-2076270647))
                FieldWriter2.dtef(appender);
            else if (word == StringTable2.Lookup(-2076357972))
                appender.dzaq(true);
            else if (word == StringTable2.Lookup(-2076657384))
                appender.akhu();
            else if (word == StringTable2.Lookup(-2076875575))
                ProcessGroup(appender);
            else if (word == StringTable2.Lookup(-2076403740))
                EditableRangeInserter.InsertEditableRangeStart(appender);
            else if (word == StringTable2.Lookup(-2076404204))
                EditableRangeInserter.InsertEditableRangeEnd(appender);
            else if (word == StringTable2.Lookup(-2076802111))
            {
                var n = new Run(appender.akhs());
                n.Text = BoolParser.bqkc(lexemeEx, n.ffyk()).ToString();
                appender.dzap(n, null);
            }
            else if (word == StringTable2.Lookup(-2076660768) || word == StringTable2.Lookup(-2076660758))
                HeaderFooterHandler.AddHeaderFooter(appender);
            else
                ProcessRemaining(appender);

            // The optional handler receives bcuz after the word has been handled; ProcessToken
            // passes null, so it skips this step.
            if (exemplyarnoyeSkhemoy != null)
                exemplyarnoyeSkhemoy.embc(lexemeEx.bcuz());

            if (notifyUnknownWord)
                appender.dzbe();
        }

        appender.dzax();
    }


    /// <summary>
    ///     Processes a group that came in unexpected place, or that is unrecognized.
    ///     This method creates a temporary composite node to put the contents into.
    ///     After the group is completed its first child is inserted into the original node.
    /// </summary>
    private void ProcessGroup(DocumentWriter3 appender)
    {
        // The current node is saved first because the temporary paragraph replaces it as the
        // insertion target while fieldVisitor fills it. dzar(origin) then restores it, so later
        // content does not land in the temporary paragraph.
        CompositeNode origin = appender.dzba();
        appender.dzar(new Paragraph(appender.akhs()));

        fieldVisitor.duhm(appender);

        appender.dzap(appender.dzba().FirstChild, origin);
        appender.dzar(origin);
    }
}
