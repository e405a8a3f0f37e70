/*
 * Models the selector part of a page rule. PagePseudoClass encodes the four page pseudo-classes as
 * a byte, with keyword serialization and checked casts. PageSelectorItem combines an optional page
 * type name with pseudo-classes kept in a short and writes them as "type:pc:pc". PageSelectorList
 * collects items and joins their text with ", ". Item and list equality, including the item == and
 * != operators, are delegated to AreEqual.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class PageSelector
{
    /// <summary>
    /// Represents tokens of the page selector pseudo-classes :left, :right, :first, :blank.
    /// </summary>
    internal struct PagePseudoClass : ICssDataType, IEquatable<ICssDataType>, IEquatable<PagePseudoClass>
    {
        /// <summary>
        /// Raw code 0 to 3; default(PagePseudoClass) holds 0 and therefore equals Left.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte _value;

        private PagePseudoClass(byte value)
        {
            _value = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PagePseudoClass Left = new PagePseudoClass(0);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PagePseudoClass Right = new PagePseudoClass(1);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PagePseudoClass First = new PagePseudoClass(2);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly PagePseudoClass Blank = new PagePseudoClass(3);

        public string SerializeDefault()
        {
            if (_value == 1) return "right";
            if (_value == 2) return "first";
            if (_value == 3) return "blank";
            // Any code other than 1, 2 or 3 falls through to "left", so code 0 and the default
            // value both serialize as left.
            return "left";
        }

        public override string ToString() => SerializeDefault();

        public bool Equals(PagePseudoClass other) => _value == other._value;
        /// <summary>
        /// Boxes the argument and defers to Equals(object), which is false for null or for any type
        /// other than PagePseudoClass.
        /// </summary>
        public bool Equals(ICssDataType other) => Equals((object)other);
        public override bool Equals(object other) => other is PagePseudoClass && Equals((PagePseudoClass)other);

        public static bool operator ==(PagePseudoClass left, PagePseudoClass right) => left.Equals(right);
        public static bool operator !=(PagePseudoClass left, PagePseudoClass right) => !left.Equals(right);

        public override int GetHashCode() => _value.GetHashCode();

        public static explicit operator byte(PagePseudoClass pseudoClass) => pseudoClass._value;

        public static explicit operator PagePseudoClass(byte raw)
        {
            switch (raw)
            {
                case 0: return Left;
                case 1: return Right;
                case 2: return First;
                case 3: return Blank;
                // Bytes 4 to 255 throw and carry the rejected value in the exception.
                default: throw new ArgumentOutOfRangeException(nameof(raw), raw, "Input byte value is invalid and thus cannot be casted to valid pseudo-class value");
            }
        }
    }

    /// <summary>
    /// Represents page selector, that is built from a page type token and page selector pseudo-classes
    /// </summary>
    [DefaultMember("Item")]
    internal sealed partial class PageSelectorItem : IEquatable<PageSelectorItem>
    {
        /// <summary>
        /// May be null; ToString writes null as empty text, so an item can consist of
        /// pseudo-classes alone.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pageType;

        /// <summary>
        /// Pseudo-classes are held in this short and read back only through PseudoClassCount and
        /// GetPseudoClass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short _pseudoClasses;

        public PageSelectorItem(string pageType)
        {
            this.Include(pageType);
        }

        public PageSelectorItem(PagePseudoClass pseudoClass)
        {
            this.Include(pseudoClass);
        }

        public PageSelectorItem(string pageType, PagePseudoClass pseudoClass)
        {
            this.Include(pageType);
            this.Include(pseudoClass);
        }

        public override string ToString()
        {
            string result;

            result = _pageType ?? string.Empty;

            // Pseudo-class positions are 1-based, running from 1 through PseudoClassCount()
            // inclusive.
            for (var index = 1; index <= PseudoClassCount(); index++)
            {
                var pseudoClass = GetPseudoClass(index);
                // Each pseudo-class gets a leading colon, so page type "cover" with First builds
                // "cover:first"; the keywords are already lowercase, so ToLowerInvariant leaves
                // them unchanged.
                result += $":{pseudoClass.ToString().ToLowerInvariant()}";
            }

            return result;
        }

        public bool Equals(PageSelectorItem other) => AreEqual(this, other);
        /// <summary>
        /// Same reference returns true at once, before the type test and AreEqual run.
        /// </summary>
        public override bool Equals(object other) => (object)this == other || (other is PageSelectorItem && Equals((PageSelectorItem)other));

        public static bool operator ==(PageSelectorItem left, PageSelectorItem right) => AreEqual(left, right);
        public static bool operator !=(PageSelectorItem left, PageSelectorItem right) => !AreEqual(left, right);
    }

    internal sealed partial class PageSelectorList : Collection<PageSelectorItem>, IEquatable<PageSelectorList>
    {
        public PageSelectorList(PageSelectorItem selector)
            : this()
        {
            // Null is rejected before Add, so a list built this way never starts with a null item.
            if (selector == null) throw new ArgumentNullException(nameof(selector));

            Add(selector);
        }

        /// <summary>
        /// Returns string, which represents the compounded selector value, which could be written to CSS source
        /// </summary>
        public override string ToString()
        {
            // Besides giving empty text for an empty list, this early return keeps this[Count - 1]
            // below from indexing at -1.
            if (this.IsEmpty()) return string.Empty;

            // The builder comes from a pool and is handed back through Release, whose return value
            // is the final string.
            var builder = StringBuilderPool.Acquire();

            // The loop stops one item short of the end, so the separator goes only between items:
            // three items a, b, c give "a, b, c".
            for (var index = 0; index < Count - 1; index++)
            {
                var selector = this[index];

                builder.Append(selector);
                builder.Append(", ");
            }

            // The last item is appended without a trailing separator; for a single-item list the
            // loop is skipped and only this runs.
            builder.Append(this[Count - 1]);

            return StringBuilderPool.Release(builder);
        }

        public bool Equals(PageSelectorList other) => AreEqual(this, other);
    }
}
