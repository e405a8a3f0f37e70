/*
 * Wraps one paragraph and forwards each property to its ParagraphFormat, so edits land on the live
 * paragraph with nothing cached here. Alignment is exchanged as the ParagraphAlignment member
 * name, indents and spacing as doubles, and the heading and list-item flags are read-only.
 */
using ZenbeMex;

namespace GalnoRas.Comparison.Words.Styles
{
    internal class ComparisonParagraphStyle : TableStyleBase
    {
        private readonly Paragraph _paragraph;

        internal ComparisonParagraphStyle(Paragraph paragraph)
        {
            _paragraph = paragraph;
        }

        /// <summary>
        /// The setter parses the name with Enum.Parse, which is case-sensitive and throws on null
        /// or an unknown name before anything is assigned. A string produced by the getter parses
        /// back to the same value.
        /// </summary>
        public string Alignment
        {
            get { return _paragraph.ParagraphFormat.Alignment.ToString(); }
            set { _paragraph.ParagraphFormat.Alignment = (ParagraphAlignment)System.Enum.Parse(typeof(ParagraphAlignment), value); }
        }

        /// <summary>
        /// Indent and spacing values are passed through without any range check, so a negative or
        /// zero value reaches the paragraph format unaltered.
        /// </summary>
        public double LeftIndent
        {
            get { return _paragraph.ParagraphFormat.LeftIndent; }
            set { _paragraph.ParagraphFormat.LeftIndent = value; }
        }

        public double RightIndent
        {
            get { return _paragraph.ParagraphFormat.RightIndent; }
            set { _paragraph.ParagraphFormat.RightIndent = value; }
        }

        public double SpaceAfter
        {
            get { return _paragraph.ParagraphFormat.SpaceAfter; }
            set { _paragraph.ParagraphFormat.SpaceAfter = value; }
        }

        public double SpaceBefore
        {
            get { return _paragraph.ParagraphFormat.SpaceBefore; }
            set { _paragraph.ParagraphFormat.SpaceBefore = value; }
        }

        public double FirstLineIndent
        {
            get { return _paragraph.ParagraphFormat.FirstLineIndent; }
            set { _paragraph.ParagraphFormat.FirstLineIndent = value; }
        }

        public double LineSpacing
        {
            get { return _paragraph.ParagraphFormat.LineSpacing; }
            set { _paragraph.ParagraphFormat.LineSpacing = value; }
        }

        public bool IsHeading
        {
            // Heading and list status are computed by ZenbeMex from the paragraph, so no
            // setter is offered.
            get { return _paragraph.ParagraphFormat.IsHeading; }
        }

        public bool IsListItem
        {
            get { return _paragraph.ParagraphFormat.IsListItem; }
        }
    }
}
