/*
 * Walks a document and gives each auto-numbered footnote or endnote a unique number. Run builds
 * the visitor and starts the walk, since the constructor is private. At each section start, both
 * counters are reconfigured from that section's page setup options and restarted. Each auto note
 * is then numbered by the counter matching its type. Both counters share one LayoutCollector built
 * for the document.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Notes;

/// <summary>
/// Translates footnote and endnote numbers to their unique ordinals required for rendering.
/// </summary>
internal sealed partial class NoteNumberingVisitor : DocumentVisitor
{
    private readonly NoteCounter footnotes;
    private readonly NoteCounter endnotes;

    private NoteNumberingVisitor(Document doc)
    {
        LayoutCollector collector = new LayoutCollector(doc);
        footnotes = new NoteCounter(collector);
        endnotes = new NoteCounter(collector);
    }

    internal static void Run(Document doc)
    {
        doc.Accept(new NoteNumberingVisitor(doc));
    }

    public override VisitorAction VisitSectionStart(Section section)
    {
        // The options are applied before StartSection, so the restart uses this section's
        // settings.
        footnotes.Configure(section.PageSetup.FootnoteOptions);
        footnotes.StartSection();
        endnotes.Configure(section.PageSetup.EndnoteOptions);
        endnotes.StartSection();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFootnoteStart(Footnote footnote)
    {
        // Notes that are not auto-numbered keep their own numbers and get no unique number here.
        if (!footnote.IsAuto)
            return VisitorAction.Continue;
        // Any type other than Footnote goes to the endnote counter.
        footnote.SetUniqueNumber(footnote.FootnoteType == FootnoteType.Footnote ? footnotes.Number(footnote) : endnotes.Number(footnote));
        return VisitorAction.Continue;
    }

    private sealed partial class NoteCounter
    {
        private readonly LayoutCollector collector;
        private IListNumbering numberScheme;
        private int startNumber;
        private int startPosition;
        private int current;
        private int uniqueOffset;

        internal NoteCounter(LayoutCollector collector)
        {
            this.collector = collector;
        }
    }
}
