/*
 * Builds a sequence with one footnote string per page of a laid-out document. The constructor
 * walks the document with a nested visitor. The visitor uses the layout collector to find the page
 * on which each body paragraph and run starts. It calls PageBreak when that page changes, and once
 * more at the end of the last section. After the walk, one entry for each page from 1 to the
 * layout document's page count is looked up in footnoteText and the list is passed to SetItems.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Notes;

internal sealed class FootnotePageIndexer : PageSequence
{
    private readonly LayoutCollector layoutCollector;
    private readonly Dictionary<int, string> footnoteText;

    public FootnotePageIndexer(Document doc, LayoutCollector layoutCollector)
    {
        this.layoutCollector = layoutCollector;
        this.footnoteText = new Dictionary<int, string>();

        var visitor = new FootnotePageVisitor(this);
        doc.Accept(visitor);

        var result = new List<string>();

        // Page numbers run from 1 to PageCount inclusive. A page with no key yields string.Empty,
        // so the list length always equals the page count.
        for (int pageNo = 1; pageNo <= layoutCollector.Document.PageCount; pageNo++)
        {
            result.Add(this.footnoteText.ContainsKey(pageNo) ? this.footnoteText[pageNo] : string.Empty);
        }

        SetItems(result);
    }

    private sealed class FootnotePageVisitor : PlainTextVisitor
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly FootnotePageIndexer _super;

        /// <summary>
        /// Null until the first body run is visited. The paragraph handler never sets it from null,
        /// so the first tracked page always comes from a run.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? currentPageNo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string text;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isInFootnote;

        public FootnotePageVisitor(FootnotePageIndexer owner)
        {
            this._super = owner;
            currentPageNo = null;
            text = null;
            isInFootnote = false;
        }

        /// <summary>
        /// Runs and paragraphs inside a footnote are excluded from page tracking while this flag is
        /// set.
        /// </summary>
        public override VisitorAction VisitFootnoteStart(Footnote footnote)
        {
            isInFootnote = true;
            return base.VisitFootnoteStart(footnote);
        }

        public override VisitorAction VisitFootnoteEnd(Footnote footnote)
        {
            isInFootnote = false;
            return base.VisitFootnoteEnd(footnote);
        }

        public override VisitorAction VisitParagraphStart(Paragraph paragraph)
        {
            // Empty paragraphs and paragraphs inside a footnote leave the page state untouched.
            if (paragraph.Count == 0 || isInFootnote)
            {
                return base.VisitParagraphStart(paragraph);
            }

            int pageNo = _super.layoutCollector.GetStartPageIndex(paragraph);

            // A paragraph can signal a break only after a page is already tracked. When its start
            // page differs, the break is emitted and the tracked page moves to that page.
            if (currentPageNo.HasValue)
            {
                if (pageNo != currentPageNo.Value)
                {
                    this.PageBreak();
                    currentPageNo = pageNo;
                }
            }

            return base.VisitParagraphStart(paragraph);
        }

        public override VisitorAction VisitRun(Run run)
        {
            if (isInFootnote)
            {
                return base.VisitRun(run);
            }

            // Only body runs reach this point, because footnote runs returned above.
            int pageNo = _super.layoutCollector.GetStartPageIndex(run);

            if (currentPageNo.HasValue)
            {
                if (pageNo != currentPageNo.Value)
                {
                    this.PageBreak();
                }
            }

            // Set on every body run, so the first run starts the tracking and later runs keep it
            // current. For example, runs starting on pages 1, 1 and 2 produce a single PageBreak,
            // at the third run.
            currentPageNo = pageNo;

            return base.VisitRun(run);
        }

        public override VisitorAction VisitSectionEnd(Section section)
        {
            // Only the last section, the one with no next sibling, emits the closing PageBreak
            // after all of its content.
            if (section.NextSibling == null)
            {
                this.PageBreak();
            }

            return base.VisitSectionEnd(section);
        }
    }
}
