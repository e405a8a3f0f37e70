namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents a list item format options.
    /// </summary>
    public sealed partial class ListItemOptions : System.IEquatable<ListItemOptions>
    {
        private readonly ListItemStyle style;
        private readonly char bullet;
        private readonly int depth;
        private readonly string prefix;
        private readonly string postfix;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemOptions" /> class.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="bullet">The bullet symbol.</param>
        /// <param name="prefix">Prefix text.</param>
        /// <param name="postfix">Postfix text.</param>
        public ListItemOptions(ListItemStyle style, int depth, char bullet, string prefix, string postfix)
        {
            this.style = style;
            this.depth = depth;
            this.prefix = prefix;
            this.postfix = postfix;
            this.bullet = bullet;
        }

        /// <summary>
        /// An instance of list item format options for the document part other than list.
        /// </summary>
        public static readonly ListItemOptions Empty = new ListItemOptions(ListItemStyle.Bullets);

        /// <summary>
        /// Gets the style.
        /// </summary>
        public ListItemStyle Style
        {
            get { return this.style; }
        }

        /// <summary>
        /// Gets the depth.
        /// </summary>
        public int Depth
        {
            get { return this.depth; }
        }

        /// <summary>
        /// Gets the prefix text used to add to the list item at formatting.
        /// </summary>
        public string Prefix
        {
            get { return this.prefix; }
        }

        /// <summary>
        /// Gets the postfix text used to add to the list item at formatting.
        /// </summary>
        public string Postfix
        {
            get { return this.postfix; }
        }

        /// <summary>
        /// Gets the bullet symbol.
        /// </summary>
        public char Bullet
        {
            get { return this.bullet; }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>true if the values of its operands are equal, false otherwise. </returns>
        public static bool operator ==(ListItemOptions left, ListItemOptions right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>true if the values of its operands are NOT equal, false otherwise.</returns>
        public static bool operator !=(ListItemOptions left, ListItemOptions right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ListItemOptions other)
        {
            bool result = !ReferenceEquals(other, null);
            result = result && this.Style == other.Style;
            result = result && this.Depth == other.Depth;
            result = result && this.Prefix == other.Prefix;
            result = result && this.Postfix == other.Postfix;
            result = result && this.Bullet == other.Bullet;
            return result;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ListItemOptions);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return this.Style.GetHashCode() ^ this.Depth.GetHashCode() ^ (this.Prefix ?? string.Empty).GetHashCode() ^ (this.Postfix ?? string.Empty).GetHashCode() ^ this.Bullet.GetHashCode();
        }
    }
}
