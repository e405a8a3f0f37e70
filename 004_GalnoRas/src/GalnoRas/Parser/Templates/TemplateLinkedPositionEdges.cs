using System;
using System.Text;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// The edges of the linked field image that can be used to adjoin new element.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateLinkedPositionEdges
    {
        /// <summary>
        /// Is empty
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isEmpty;
        
        /// <summary>
        /// Left
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool left;
        
        /// <summary>
        /// Top
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool top;
        
        /// <summary>
        /// Right
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool right;
        
        /// <summary>
        /// Bottom
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool bottom;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateLinkedPositionEdges"/> class.
        /// </summary>
        /// <param name="left">A value indicating whether left edge will be used to adjoin new element.</param>
        /// <param name="top">A value indicating whether top edge will be used to adjoin new element.</param>
        /// <param name="right">A value indicating whether right edge will be used to adjoin new element.</param>
        /// <param name="bottom">A value indicating whether bottom edge will be used to adjoin new element.</param>
        public TemplateLinkedPositionEdges(bool left, bool top, bool right, bool bottom)
        {
            this.SetLeft(left);
            this.SetTop(top);
            this.SetRight(right);
            this.SetBottom(bottom);
            // IsEmpty is computed once, from the values just set. The flags have only private
            // setters called from this constructor, so the cached value cannot go stale. It is
            // true only when all four edges are false.
            this.SetIsEmpty(!this.Left && !this.Top && !this.Right && !this.Bottom);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty { get { return this.isEmpty; } }

        /// <summary>
        /// Sets the empty flag.
        /// </summary>
        /// <param name="empty">if set to <c>true</c> [empty].</param>
        private void SetIsEmpty(bool empty)
        {
            this.isEmpty = empty;
        }

        /// <summary>
        /// Gets a value indicating whether left edge will be used to adjoin new element.
        /// </summary>
        /// <value><c>true</c> if left; otherwise, <c>false</c>.</value>
        public bool Left { get { return this.left; } }

        /// <summary>
        /// Sets the left edge flag.
        /// </summary>
        /// <param name="left">if set to <c>true</c> [left].</param>
        private void SetLeft(bool left)
        {
            this.left = left;
        }

        /// <summary>
        /// Gets a value indicating whether top edge will be used to adjoin new element.
        /// </summary>
        /// <value><c>true</c> if top; otherwise, <c>false</c>.</value>
        public bool Top { get { return this.top; } }

        /// <summary>
        /// Sets the top edge flag.
        /// </summary>
        /// <param name="top">if set to <c>true</c> [top].</param>
        private void SetTop(bool top)
        {
            this.top = top;
        }

        /// <summary>
        /// Gets a value indicating whether right edge will be used to adjoin new element.
        /// </summary>
        /// <value><c>true</c> if right; otherwise, <c>false</c>.</value>
        public bool Right { get { return this.right; } }

        /// <summary>
        /// Sets the right edge flag.
        /// </summary>
        /// <param name="right">if set to <c>true</c> [right].</param>
        private void SetRight(bool right)
        {
            this.right = right;
        }

        /// <summary>
        /// Gets a value indicating whether bottom edge will be used to adjoin new element.
        /// </summary>
        /// <value><c>true</c> if bottom; otherwise, <c>false</c>.</value>
        public bool Bottom { get { return this.bottom; } }

        /// <summary>
        /// Sets the bottom edge flag.
        /// </summary>
        /// <param name="bottom">if set to <c>true</c> [bottom].</param>
        private void SetBottom(bool bottom)
        {
            this.bottom = bottom;
        }

        /// <summary>
        /// Converts the string representation of a template edges to it's class equivalent.
        /// </summary>
        /// <param name="s">A string containing the value to convert.</param>
        /// <returns>
        /// An instance of <see cref="TemplateLinkedPositionEdges"/> that represents the value.
        /// </returns>
        /// <exception cref="System.ArgumentException">The value does not match any edges.</exception>
        public static TemplateLinkedPositionEdges Parse(string s)
        {
            // This is a thin wrapper over TryParse, so null or empty input returns empty edges
            // instead of throwing. Only an unknown token throws.
            TemplateLinkedPositionEdges edges;

            if (TemplateLinkedPositionEdges.TryParse(s, out edges))
            {
                return edges;
            }

            throw new ArgumentException("The value does not match any edges.");
        }

        /// <summary>
        /// Converts the specified string representation of template edges to its class equivalent and returns a
        /// value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="edges">The edges.</param>
        /// <returns>true if {s} was converted successfully; otherwise, false.</returns>
        public static bool TryParse(string s, out TemplateLinkedPositionEdges edges)
        {
            // Null or empty input counts as a successful parse that yields edges with every side
            // false.
            if (string.IsNullOrEmpty(s))
            {
                edges = new TemplateLinkedPositionEdges(false, false, false, false);
                return true;
            }

            edges = null;
            bool left = false;
            bool top = false;
            bool right = false;
            bool bottom = false;

            // Tokens are separated by '|' and upper-cased first, so matching ignores case. For
            // example, " left | Bottom " gives Left and Bottom. Repeated tokens such as "Top|top"
            // are harmless.
            string[] values = s.ToUpperInvariant().Split(new[] { '|' });

            foreach (string value in values)
            {
                // Spaces around each token are ignored, so "Left | Top" parses the same as
                // "Left|Top".
                string trimmedValue = value.Trim();
                switch (trimmedValue)
                {
                    case "LEFT":
                        left = true;
                        break;

                    case "TOP":
                        top = true;
                        break;

                    case "RIGHT":
                        right = true;
                        break;

                    case "BOTTOM":
                        bottom = true;
                        break;

                    // Blank segments, as in "Left||Top" or a trailing '|', are skipped. Any other
                    // token, such as "Center", makes the whole parse fail and leaves edges null.
                    default:
                        if (string.IsNullOrWhiteSpace(value))
                        {
                            // Inside the switch, continue moves on to the next token of the
                            // foreach loop.
                            continue;
                        }

                        return false;
                }
            }

            edges = new TemplateLinkedPositionEdges(left, top, right, bottom);
            return true;
        }

        /// <summary>
        /// Converts the value of the current TemplateEdges object to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// A string representation of the value of the current TemplateEdges object.
        /// </returns>
        public override string ToString()
        {
            // Captions always come out in the order Left, Top, Right, Bottom, whatever order was
            // parsed. For example, "right|left" becomes "Left|Right". No edges give an empty
            // string, which TryParse reads back as empty edges, so the text round-trips.
            StringBuilder sb = new StringBuilder();

            this.AppendEdge(sb, this.Left, "Left");
            this.AppendEdge(sb, this.Top, "Top");
            this.AppendEdge(sb, this.Right, "Right");
            this.AppendEdge(sb, this.Bottom, "Bottom");

            return sb.ToString();
        }

        /// <summary>
        /// Appends the edge caption if the edge is set.
        /// </summary>
        /// <param name="sb">The string builder.</param>
        /// <param name="value">The value.</param>
        /// <param name="caption">The caption.</param>
        private void AppendEdge(StringBuilder sb, bool value, string caption)
        {
            if (value)
            {
                // The separator is written only between captions, never leading or trailing.
                if (sb.Length > 0)
                {
                    sb.Append('|');
                }

                sb.Append(caption);
            }
        }
    }
}
