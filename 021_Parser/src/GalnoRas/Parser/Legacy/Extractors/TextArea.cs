using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using GalnoRas.Parser.Legacy.Extractors.Text;

#pragma warning disable 1591

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents a sequence of items forming a single area of the document containing text.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The most of search activities during data retrieval deal with <see cref="TextArea"/> items.
    /// </para>
    /// <para>
    /// <see cref="TextArea"/> consists of a sequence of items (see <see cref="TextArea.Items"/>).
    /// Each item (<see cref="TextAreaItem"/>) refers to text on a page and has precise location
    /// of a text on a page. The text of a text area is a text formed by concatenating items' text in a text area.
    /// Location of a text area is a rectangle enclosing all items of a text area.
    /// </para>
    /// <para>
    /// <see cref="TextArea"/> is resource that must be disposed of after use to release resources.
    /// </para>
    /// </remarks>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TextArea
    {
        public TextArea(IList<TextAreaItem> items, DocumentPage page)
            : this(items)
        {
            // The item list is processed first, in this(items), and the page is checked
            // afterwards. A null page throws only after the merge.
            if (page == null)
                throw new ArgumentNullException("page");

            Page = page;
            // The area registers itself with its page. Dispose removes it again.
            Page.AddTextArea(this);
        }

        public TextArea(Rectangle rectangle, string text, DocumentPage page)
            : this(rectangle, text)
        {
            if (page == null)
                throw new ArgumentNullException("page");

            Page = page;
            Page.AddTextArea(this);
        }

        internal TextArea(IList<TextAreaItem> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            
            if (items.Count > 0)
            {
                List<TextAreaItem> itemList = new List<TextAreaItem>(items);
                // Items are sorted into reading order, line by line and then left to right, before
                // the text and bounds are merged.
                itemList.Sort(Comparer.comparer);
                Items = new ReadOnlyCollection<TextAreaItem>(itemList);
                StringBuilder builder = new StringBuilder();
                this.Rectangle = MergeItems(builder);
                this.Text = builder.ToString();
            }
            else
            {
                // An empty list gives an empty rectangle and empty text. The shared empty
                // collection is read-only.
                this.Items = emptyItems;
                this.Rectangle = Rectangle.Empty;
                this.Text = string.Empty;
            }
        }

        internal TextArea(Rectangle rectangle, string text)
        {
            if (rectangle == null)
                throw new ArgumentNullException("location");

            Rectangle = rectangle;
            // Null text is stored as empty, so Text is never null.
            Text = text ?? string.Empty;
            Items = emptyItems;
        }

        static ReadOnlyCollection<TextAreaItem> emptyItems = new ReadOnlyCollection<TextAreaItem>(new List<TextAreaItem>());

        public DocumentPage Page { get; internal set; }

        public Rectangle Rectangle { get; private set; }

        public string Text { get; private set; }

        public IList<TextAreaItem> Items { get; private set; }

        public void Dispose()
        {
            if (Page != null)
            {
                Page.RemoveTextArea(this);
                Page = null;
            }
        }

        private Rectangle MergeItems(StringBuilder builder)
        {
            if (this.Items.Count == 0)
                return Rectangle.Empty;

            double? left = null;
            double? top = null;
            double? right = null;
            double? bottom = null;
            
            TextAreaItem previous = null;
            foreach (TextAreaItem item in this.Items)
            {
                if (left == null || left > item.Rectangle.Left)
                    left = item.Rectangle.Left;
                if (top == null || top > item.Rectangle.Top)
                    top = item.Rectangle.Top;
                if (right == null || right < item.Rectangle.Right)
                    right = item.Rectangle.Right;
                if (bottom == null || bottom < item.Rectangle.Bottom)
                    bottom = item.Rectangle.Bottom;

                MergeItem(previous, item, builder);
                builder.Append(item.Text);
                previous = item;
            }
            // The bounds are the union of all item rectangles. For example, items (10,5)-(30,15)
            // and (40,6)-(60,14) give left 10, top 5, width 50, height 10.
            return new Rectangle(left.Value, top.Value, right.Value - left.Value, bottom.Value - top.Value);
        }

        private static void MergeItem(TextAreaItem previous, TextAreaItem current, StringBuilder builder)
        {
            if (previous == null)
                return;
            
            double verticalBottomToTopDistance = Math.Abs(current.Rectangle.Top - previous.Rectangle.Top);
            double verticalTopToBottomDistance = Math.Abs(current.Rectangle.Bottom - previous.Rectangle.Bottom);
            // A new line is inserted only when both the top and bottom edges differ by more than
            // 2, so small baseline shifts stay on one line.
            if (verticalTopToBottomDistance > 2 && verticalBottomToTopDistance > 2)
            {
                builder.Append(Environment.NewLine);
                return;
            }
            
            double hdist = current.Rectangle.Left - previous.Rectangle.Right;
            // A gap under 1 unit either way is treated as touching, so no space is added.
            if (Math.Abs(hdist) < 1)
                return;

            // Overlapping items are separated by a single space.
            if (hdist < 0)
            {
                builder.Append(' ');
                return;
            }

            // Gaps up to 2 units are treated as kerning and add no space.
            if (hdist <= 2)
                return;

            // The number of spaces scales with the gap measured in line heights. For example, a
            // 25-unit gap after a 10-high item gives ceil(2.5) = 3 spaces.
            int count = previous.Rectangle.Height > 0 ? (int)Math.Ceiling(hdist / previous.Rectangle.Height) : 1;
            builder.Append(' ', count);
        }

        private sealed class Comparer : IComparer<TextAreaItem>
        {
            public static readonly Comparer comparer = new Comparer();
            
            public int Compare(TextAreaItem a, TextAreaItem b)
            {
                // Items on the same line are ordered by their left edge, and all other items by
                // their top edge.
                bool verticalIntersect = a.Rectangle.Top <= b.Rectangle.Bottom && a.Rectangle.Bottom >= b.Rectangle.Top;
                // Two items count as one line when they overlap vertically and their tops or
                // bottoms are within 3 units.
                bool horizontalIntersect = Math.Abs(a.Rectangle.Top - b.Rectangle.Top) < 3 ||
                                           Math.Abs(a.Rectangle.Bottom - b.Rectangle.Bottom) < 3;

                return verticalIntersect && horizontalIntersect
                    ? a.Rectangle.Left.CompareTo(b.Rectangle.Left)
                    : a.Rectangle.Top.CompareTo(b.Rectangle.Top);
            }
        }
    }
}
