using System;
using System.Text;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents potential edges a linked fields can be placed on.
    /// </summary>
    public sealed class TemplateLinkedPositionEdges
    {
        private bool isEmpty;
        private bool left;
        private bool top;
        private bool right;
        private bool bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateLinkedPositionEdges"/> class.
        /// </summary>
        /// <param name="left">True, if the linked field can be placed from the left of the field.</param>
        /// <param name="top">True, if the linked field can be placed from the top of the field.</param>
        /// <param name="right">True, if the linked field can be placed from the right of the field.</param>
        /// <param name="bottom">True, if the linked field can be placed from the bottom of the field.</param>
        public TemplateLinkedPositionEdges(bool left, bool top, bool right, bool bottom)
        {
            SetLeft(left);
            SetTop(top);
            SetRight(right);
            SetBottom(bottom);
            // Empty is computed once from the four flags, which cannot change afterwards.
            SetIsEmpty(!Left && !Top && !Right && !Bottom);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// The linked fields cannot be placed if this value is True.
        /// </summary>
        public bool IsEmpty => isEmpty;

        private void SetIsEmpty(bool value)
        {
            isEmpty = value;
        }

        /// <summary>
        /// Gets a value indicating whether linked fields can be place on the left of the field.
        /// </summary>
        public bool Left => left;

        private void SetLeft(bool value)
        {
            left = value;
        }

        /// <summary>
        /// Gets a value indicating whether linked fields can be place on the top of the field.
        /// </summary>
        public bool Top => top;

        private void SetTop(bool value)
        {
            top = value;
        }

        /// <summary>
        /// Gets a value indicating whether linked fields can be place on the right of the field.
        /// </summary>
        public bool Right => right;

        private void SetRight(bool value)
        {
            right = value;
        }

        /// <summary>
        /// Gets a value indicating whether linked fields can be place on the bottom of the field.
        /// </summary>
        public bool Bottom => bottom;

        private void SetBottom(bool value)
        {
            bottom = value;
        }

        /// <summary>
        /// Parses the edges from a <paramref name="s"/> string value.
        /// </summary>
        /// <param name="s">The string value to parse edges from.</param>
        public static TemplateLinkedPositionEdges Parse(string s)
        {
            if (TryParse(s, out var edges))
                return edges;

            throw new ArgumentException("Incorrect text with edges: ");
        }

        /// <summary>
        /// Tries to parse edges from a <paramref name="s"/> string value.
        /// </summary>
        /// <param name="s">The string value to parse edges from.</param>
        /// <param name="edges">The parsed edges.</param>
        public static bool TryParse(string s, out TemplateLinkedPositionEdges edges)
        {
            // A null or empty string parses as valid but yields empty edges, which a linked
            // position will then reject.
            if (string.IsNullOrEmpty(s))
            {
                edges = new TemplateLinkedPositionEdges(false, false, false, false);
                return true;
            }

            edges = null;

            bool resultLeft = false;
            bool resultTop = false;
            bool resultRight = false;
            bool resultBottom = false;
            foreach (var piece in s.ToUpperInvariant().Split(new[] { '|' }))
            {
                var edgeName = piece.Trim();
                switch (edgeName)
                {
                    case "L":
                        resultLeft = true;
                        break;
                    case "T":
                        resultTop = true;
                        break;
                    case "R":
                        resultRight = true;
                        break;
                    case "B":
                        resultBottom = true;
                        break;
                    default:
                        // An unknown non-blank piece such as "X" or "LEFT" makes the whole parse
                        // fail and leaves edges null.
                        if (!string.IsNullOrWhiteSpace(piece))
                            return false;
                        break;
                }
            }

            edges = new TemplateLinkedPositionEdges(
                resultLeft,
                resultTop,
                resultRight,
                resultBottom);

            return true;
        }

        /// <summary>
        /// Writes the set sides in the fixed order L, T, R, B joined by '|', so Parse reads the
        /// result back into equal flags; for example, left and bottom give "L|B". Empty edges give
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            AppendEdgeName(result, this.Left, "L");
            AppendEdgeName(result, this.Top, "T");
            AppendEdgeName(result, this.Right, "R");
            AppendEdgeName(result, this.Bottom, "B");
            return result.ToString();
        }

        private void AppendEdgeName(StringBuilder result, bool edge, string name)
        {
            if (edge)
            {
                if (result.Length > 0)
                    result.Append('|');

                result.Append(name);
            }
        }
    }
}
