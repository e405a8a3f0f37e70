/*
 * Wraps one footnote and forwards reads and writes of its auto-numbering flag and reference mark
 * straight to it, while its footnote type can only be read because no setter is offered.
 */
namespace GalnoRas.Comparison.Words.Styles
{
    internal class ComparisonFootNoteStyle : TableStyleBase
    {
        private readonly ZenbeMex.Notes.Footnote _footnote;

        internal ComparisonFootNoteStyle(ZenbeMex.Notes.Footnote footnote)
        {
            _footnote = footnote;
        }

        public ZenbeMex.Notes.FootnoteType FootnoteType
        {
            get { return _footnote.FootnoteType; }
        }

        public bool IsAuto
        {
            get { return _footnote.IsAuto; }
            set { _footnote.IsAuto = value; }
        }

        public string ReferenceMark
        {
            get { return _footnote.ReferenceMark; }
            set { _footnote.ReferenceMark = value; }
        }
    }
}
