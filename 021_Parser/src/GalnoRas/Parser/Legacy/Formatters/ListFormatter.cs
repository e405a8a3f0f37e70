namespace GalnoRas.Parser.Legacy.Formatters
{
    using System;

    /// <summary>
    ///   Format helper for documents
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class ListFormatter : DocumentPartFormatter<ListItem>
    {
        /// <summary>
        ///   Formats text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="documentPartOptions"></param>
        /// <returns></returns>
        public string GetText(string text, DocumentPartOptions documentPartOptions)
        {
            // Wraps the raw string in a list item with the shared default options, so it is
            // formatted as a depth-zero bullet item.
            return GetText(new ListItem(text, ListItemOptions.Empty), documentPartOptions);
        }

        /// <summary>
        ///   Formats text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string GetText(string text)
        {
            // Same wrapping as the overload above, with no document part options passed on.
            return GetText(new ListItem(text, ListItemOptions.Empty));
        }

        /// <summary>
        ///   Gets the item maximum width
        /// </summary>
        /// <param name="listItemOptions">
        ///   The list item options
        /// </param>
        /// <param name="documentPartOptions">
        ///   The document part options
        /// </param>
        /// <returns>
        ///   The maximum list item width
        /// </returns>
        public virtual int? GetItemMaxWidth(
                    ListItemOptions listItemOptions, DocumentPartOptions documentPartOptions)
        {
            // The base formatter sets no width limit; null means the item text is never truncated.
            return null;
        }

        /// <summary>
        ///   Close a list
        /// </summary>
        /// <returns>List finishing code</returns>
        [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public abstract string CloseList();
    }

    /// <summary>
    ///   This class represents list item
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ListItem
    {
        #region Fields

        /// <summary>
        /// Never null after construction; the constructor replaces a null options argument with a
        /// bullet style.
        /// </summary>
        private readonly ListItemOptions options;
        private readonly string text;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ListItem"/> class.
        /// </summary>
        /// <param name="text">
        ///   The text
        /// </param>
        /// <param name="options">
        ///   The options
        /// </param>
        public ListItem(string text, ListItemOptions options)
        {
            this.text = text;
            // A null options argument falls back to a new bullet-style instance rather than the
            // shared Empty one; the two are equal by value, not by reference.
            this.options = options == null ? new ListItemOptions(ListItemStyle.Bullets) : options;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets the list item text
        /// </summary>
        /// <value>
        ///   The text
        /// </value>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        ///   Gets the list item options
        /// </summary>
        /// <value>
        ///   The options
        /// </value>
        public ListItemOptions Options
        {
            get { return options; }
        }

        #endregion
    }

    /// <summary>
    ///   Represents a list item render options
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class ListItemOptions : IEquatable<ListItemOptions>
    {
        #region Static Fields

        /// <summary>
        ///   Common empty options
        /// </summary>
        public static readonly ListItemOptions Empty = new ListItemOptions(ListItemStyle.Bullets);

        #endregion

        #region Fields

        /// <summary>
        /// All fields are readonly, so an instance never changes after construction and can be
        /// shared, as Empty is.
        /// </summary>
        private readonly char bullet;
        private readonly int depth;
        private readonly string postfix;
        private readonly string prefix;
        private readonly ListItemStyle style;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ListItemOptions"/> class.
        /// </summary>
        /// <param name="style">
        ///   The style
        /// </param>
        /// <param name="depth">
        ///   The depth
        /// </param>
        /// <param name="bullet">
        ///   The bullet
        /// </param>
        /// <param name="prefix">
        ///   The prefix
        /// </param>
        /// <param name="postfix">
        ///   The postfix
        /// </param>
        public ListItemOptions(ListItemStyle style, int depth, char bullet, string prefix, string postfix)
        {
            this.style = style;
            this.depth = depth;
            this.prefix = prefix;
            this.postfix = postfix;
            this.bullet = bullet;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets the list style
        /// </summary>
        /// <value>
        ///   The style
        /// </value>
        public ListItemStyle Style
        {
            get { return style; }
        }

        /// <summary>
        ///   Gets the depth
        /// </summary>
        /// <value>
        ///   The depth
        /// </value>
        public int Depth
        {
            get { return depth; }
        }

        /// <summary>
        ///   Gets the prefix
        /// </summary>
        /// <value>
        ///   The prefix
        /// </value>
        public string Prefix
        {
            get { return prefix; }
        }

        /// <summary>
        ///   Gets the postfix
        /// </summary>
        /// <value>
        ///   The postfix
        /// </value>
        public string Postfix
        {
            get { return postfix; }
        }

        /// <summary>
        ///   Gets the bullet
        /// </summary>
        /// <value>
        ///   The bullet
        /// </value>
        public char Bullet
        {
            get { return bullet; }
        }

        #endregion

        #region Public Operators

        ///<summary>
        ///  Implements the operator ==. 
        ///</summary>
        ///<param name="left"></param>
        ///<param name="right"></param>
        ///<returns>
        ///  The result of the operator.
        ///</returns>
        public static bool operator ==(ListItemOptions left, ListItemOptions right)
        {
            // Covers both the same instance and two null operands, which count as equal.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // Only left can be null here; a null right with a non-null left reaches Equals, which
            // returns false.
            if (ReferenceEquals(left, null))
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        ///   Implements the operator !=.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns>
        ///   The result of the operator.
        /// </returns>
        public static bool operator !=(ListItemOptions left, ListItemOptions right)
        {
            return !(left == right);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(ListItemOptions other)
        {
            // Value equality over all five fields; prefix and postfix use string equality, so two
            // null strings match.
            return
                    !ReferenceEquals(other, null) &&
                            style == other.Style &&
                            depth == other.Depth &&
                            prefix == other.Prefix &&
                            postfix == other.Postfix && bullet == other.Bullet;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // A non-ListItemOptions argument becomes null through the as cast and compares
            // unequal.
            return Equals(obj as ListItemOptions);
        }

        /// <summary>
        ///   Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///   A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // A null prefix or postfix contributes zero, in line with Equals, which accepts null
            // for them. Shared instances such as Empty depend on how the other
            // constructor sets these strings.
            return style.GetHashCode() ^ depth.GetHashCode() ^
                    (prefix == null ? 0 : prefix.GetHashCode()) ^
                    (postfix == null ? 0 : postfix.GetHashCode()) ^ bullet.GetHashCode();
        }

        #endregion
    }
}
