/*
 * Represents text on a page, either as a single piece with its own text, style and baseline, or as
 * a composite built from child text areas. The composite constructor sorts the children with
 * LicenseBootstrap.AreaComparer and joins their text through CreateText and AddCharacter.
 * AddCharacter inserts line breaks or spaces based on the gap between neighbouring rectangles. The
 * composite takes its bounds from LicenseBootstrap.GetUnionRectangle.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Text;


    [ComVisible(false)]
    public sealed class PageTextArea : PageArea
    {
        /// <summary>
        /// A shared zero-length array that every single-piece area receives as Areas. Areas is
        /// therefore never null, and such areas report no children.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly PageTextArea[] EmptyAreas = new PageTextArea[0];
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string areaText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double baseLineValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TextStyle areaTextStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<PageTextArea> childAreas;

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

            Text = text ?? string.Empty;
            TextStyle = textStyle;
            // With no baseline given, the bottom of the rectangle is used.
            BaseLine = baseLine ?? rectangle.Bottom;
            Areas = EmptyAreas;
        }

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
            var list = new List<PageTextArea>(areas);
            // An empty list throws ArgumentException, because both the text and the bounds are
            // derived from the children.
            if (list.Count == 0)
            {
                throw new ArgumentException("areas");
            }
            // Areas must be set before CreateText and GetUnionRectangle run, since both read it,
            // and BaseLine waits for Rectangle. A composite has no single style, so TextStyle is
            // null.
            TextStyle = null;
            list.Sort(LicenseBootstrap.AreaComparer<PageTextArea>.Default);
            Areas = list;
            Text = CreateText();
            Rectangle = LicenseBootstrap.GetUnionRectangle<PageTextArea>(Areas);
            BaseLine = Rectangle.Bottom;
        }

        public string Text
        {
            get
            {
                return areaText;
            }
            private set
            {
                areaText = value;
            }
        }

        public double BaseLine
        {
            get
            {
                return baseLineValue;
            }
            private set
            {
                baseLineValue = value;
            }
        }

        public TextStyle TextStyle
        {
            get
            {
                return areaTextStyle;
            }
            private set
            {
                areaTextStyle = value;
            }
        }

        public IList<PageTextArea> Areas
        {
            get
            {
                return childAreas;
            }
            private set
            {
                childAreas = value;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        private string CreateText()
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < Areas.Count; i++)
            {
                AddCharacter(i - 1, i, text);
                text.Append(Areas[i].Text);
            }
            return text.ToString();
        }

        /// <summary>
        /// Decides what goes between Areas[prev] and Areas[next]. Nothing is added before the first
        /// area, where prev is -1.
        /// </summary>
        private void AddCharacter(int prev, int next, StringBuilder text)
        {
            if (prev < 0)
            {
                return;
            }
            var previous = Areas[prev];
            var current = Areas[next];
            var top = Math.Abs(current.Rectangle.Top - previous.Rectangle.Top);
            var bottom = Math.Abs(current.Rectangle.Bottom - previous.Rectangle.Bottom);
            // A new line starts only when the top and bottom edges both differ by more than 2. If
            // either edge matches within 2, the two areas count as the same line.
            if (top > 2 && bottom > 2)
            {
                text.Append(Environment.NewLine);
                return;
            }

            // This is the gap from the previous area's right edge to the current area's left edge.
            // Within 2, the pieces join directly; an overlap adds one space.
            var left = current.Rectangle.Left - previous.Rectangle.Right;
            if (Math.Abs(left) <= 2)
            {
                return;
            }
            if (left < 0)
            {
                text.Append(' ');
                return;
            }
            // Larger gaps are measured in multiples of the previous area's height: a gap of 15
            // with a height of 10 gives Ceiling(1.5) = 2 spaces. A zero or negative height falls
            // back to one space.
            var count = previous.Rectangle.Size.Height > 0 ? (int)Math.Ceiling(left / previous.Rectangle.Size.Height) : 1;
            text.Append(' ', count);
        }
    }
}
