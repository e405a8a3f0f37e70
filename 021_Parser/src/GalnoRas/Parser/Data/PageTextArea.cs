namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Represents a text area of a page.
    /// </summary>
    public sealed class PageTextArea : PageArea
    {
        /// <summary>
        /// One shared empty array serves every simple area, so no list is allocated per instance.
        /// </summary>
        private static readonly PageTextArea[] Empty = new PageTextArea[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="PageTextArea"/> class
        /// with the specified text, base line, text style, page and rectangle.
        /// </summary>
        /// <param name="text">The text of the area.</param>
        /// <param name="baseLine">The base line of the area.</param>
        /// <param name="textStyle">The area text style.</param>
        /// <param name="page">The area page.</param>
        /// <param name="rectangle">The area rectangle.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="page"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="rectangle"/> is null.
        /// </exception>
        public PageTextArea(string text, double? baseLine, TextStyle textStyle, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            this.Text = text ?? string.Empty;
            // Without an explicit base line, the bottom of the rectangle is used.
            this.BaseLine = baseLine ?? rectangle.Bottom;
            this.TextStyle = textStyle;
            this.Areas = Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageTextArea"/> class
        /// by joining the specified text areas of the page.
        /// </summary>
        /// <param name="areas">The text list to be joined.</param>
        /// <param name="page">The text page.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="areas"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="page"/> is null.
        /// </exception>
        public PageTextArea(IEnumerable<PageTextArea> areas, Page page)
            : base(page, null)
        {
            if (areas == null)
            {
                throw new ArgumentNullException("areas");
            }

            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The areas are copied and then sorted by position, so the caller's order does not
            // matter.
            var list = new List<PageTextArea>(areas);
            // An empty list is rejected because the bounding rectangle and joined text need at
            // least one area.
            if (list.Count == 0)
            {
                throw new ArgumentException("List of the areas must not be empty.");
            }

            // A joined area has no single text style, so TextStyle stays null.
            this.TextStyle = null;
            list.Sort(DocumentUtilities.PositionComparer<PageTextArea>.Instance);
            this.Areas = list;
            // Text is joined before the rectangle is computed; joining uses only the child
            // rectangles.
            this.Text = this.JoinText();
            this.Rectangle = DocumentUtilities.GetBoundingRectangle(this.Areas);
            // The base line of a joined area is the bottom of the bounding box, not a child's base
            // line.
            this.BaseLine = this.Rectangle.Bottom;
        }

        /// <summary>
        /// Gets the area text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the area text base line.
        /// </summary>
        public double BaseLine { get; private set; }

        /// <summary>
        /// Gets the areas text style.
        /// </summary>
        public TextStyle TextStyle { get; private set; }

        /// <summary>
        /// Gets the area text list.
        /// </summary>
        public IList<PageTextArea> Areas { get; private set; }

        /// <summary>
        /// Returns the area text representation.
        /// </summary>
        /// <returns>The text representation of the area.</returns>
        public override string ToString()
        {
            return this.Text;
        }

        private string JoinText()
        {
            var sb = new StringBuilder();

            for (int i = 0; i < this.Areas.Count; i++)
            {
                // For i = 0 the previous index is -1 and nothing is appended before the first
                // area.
                this.AppendEol(i - 1, i, sb);
                sb.Append(this.Areas[i].Text);
            }

            return sb.ToString();
        }

        private void AppendEol(int first, int last, StringBuilder sb)
        {
            if (first < 0)
            {
                return;
            }

            var first1 = this.Areas[first];
            var last1 = this.Areas[last];

            // A line break is added only when both top and bottom differ by more than 2 units; if
            // either edge stays within 2, the areas count as the same line.
            double delta1 = Math.Abs(last1.Rectangle.Top - first1.Rectangle.Top);
            double delta2 = Math.Abs(last1.Rectangle.Bottom - first1.Rectangle.Bottom);

            if (delta1 > 2 && delta2 > 2)
            {
                sb.Append(Environment.NewLine);
                return;
            }

            // The horizontal gap is the next area's left minus the previous area's right; a gap
            // within 2 units joins the texts with no separator.
            var delta = last1.Rectangle.Left - first1.Rectangle.Right;
            if (Math.Abs(delta) <= 2)
            {
                return;
            }

            // A negative gap, meaning overlap or a return leftward, gives exactly one space.
            if (delta < 0)
            {
                sb.Append(' ');
            }
            else
            {
                // The gap is turned into spaces using the previous area's height as the width of
                // one character: a 25-unit gap with height 10 gives Ceiling(2.5) = 3 spaces.
                int chars = first1.Rectangle.Size.Height > 0 ? (int)Math.Ceiling(delta / first1.Rectangle.Size.Height) : 1;
                sb.Append(' ', chars);
            }
        }
    }
}
