using System;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents text item options.
    /// </summary>
    public sealed partial class TextItemOptions : IEquatable<TextItemOptions>
    {
        private readonly bool _isBold;
        private readonly bool _isItalic;

        /// <summary>
        /// Creates new instance of default text item options.
        /// </summary>
        /// <param name="isBold">Flag indicating whether text item is bold.</param>
        /// <param name="isItalic">Flag indicating whether text item is italic.</param>
        public TextItemOptions(bool isBold, bool isItalic)
        {
            _isBold = isBold;
            _isItalic = isItalic;
        }

        /// <summary>
        /// Contains empty options with all settings equal to false.
        /// </summary>
        public static readonly TextItemOptions Empty = new TextItemOptions(false, false);

        /// <summary>
        /// Contains options with bold settings equal to true and all the others equal to false.
        /// </summary>
        public static readonly TextItemOptions Bold = new TextItemOptions(true, false);

        /// <summary>
        /// Contains options with italic settings equal to true and all the others equal to false.
        /// </summary>
        public static readonly TextItemOptions Italic = new TextItemOptions(false, true);

        /// <summary>
        /// Contains options with bold and italic settings equal to true.
        /// </summary>
        public static readonly TextItemOptions BoldItalic = new TextItemOptions(true, true);

        /// <summary>
        /// Gets whether text item is bold.
        /// </summary>
        public bool IsBold
        {
            get { return _isBold; }
        }

        /// <summary>
        /// Gets whether text item is italic.
        /// </summary>
        public bool IsItalic
        {
            get { return _isItalic; }
        }

        public static bool operator == (TextItemOptions left, TextItemOptions right)
        {
            // Reference equality first covers two nulls and two identical instances.
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            // A null left side with a non-null right side is unequal; a null right side is handled
            // by Equals.
            if (object.ReferenceEquals(left, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator != (TextItemOptions left, TextItemOptions right)
        {
            return !(left == right);
        }

        public bool Equals(TextItemOptions other)
        {
            if (object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Two options are equal when both flags match, whichever instances they are.
            return this.IsBold == other.IsBold
                && this.IsItalic == other.IsItalic;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TextItemOptions);
        }

        public override int GetHashCode()
        {
            // The hash ORs the two flag hashes, so Bold and Italic share a hash code; this is
            // allowed because equal values still give equal hashes.
            return (this.IsBold.GetHashCode()
                | this.IsItalic.GetHashCode());
        }
    }
}
