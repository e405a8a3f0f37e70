/*
 * Models a page rule holding a ValueCollection, a PageSize2 and a DeclarationCollection, together
 * with the small value types these use. ListSeparator and ValueKeyword wrap a byte code with fixed
 * static instances, explicit byte casts in both directions and value equality. CompoundValue pairs
 * text with a list of separators, ValueCollection joins CompoundValues into one string, and
 * PageSize2 turns a size into text from either lengths or a keyword and orientation. Equality of
 * the rule, the collection and CompoundValue goes through the shared AreEqual helper.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

internal sealed partial class PageRule : LinkedNode, IPatchable, FunctionValue, INamed, ITextSerializer, IEquatable<FunctionValue>, IEquatable<PageRule>
{
    /// <summary>
    /// Non-null in every constructor: it is either created fresh or checked for null before being
    /// stored.
    /// </summary>
    private readonly ValueCollection _values;

    private PageSize2 _size;

    private readonly DeclarationCollection _declarations;

    public PageRule()
    {
        _declarations = new DeclarationCollection();
        _values = new ValueCollection();
    }

    /// <summary>
    /// Values start empty; declarations are stored without a null check, unlike values in the
    /// overload below.
    /// </summary>
    public PageRule(DeclarationCollection declarations)
    {
        _declarations = declarations;
        _values = new ValueCollection();
    }

    /// <summary>
    /// Throws ArgumentNullException for null values, but null declarations are accepted.
    /// </summary>
    public PageRule(ValueCollection values, DeclarationCollection declarations)
    {
        if (values == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678461687));
        }

        _declarations = declarations;
        _values = values;
    }

    public bool Equals(PageRule value)
    {
        return AreEqual(this, value);
    }

    public bool Equals(FunctionValue value)
    {
        return AreEqual(this, value);
    }

    public override bool Equals(object value)
    {
        return AreEqual(this, value);
    }

    internal partial struct ListSeparator : IIdentifier, IEquatable<IIdentifier>, IEquatable<ListSeparator>
    {
        /// <summary>
        /// 0 is Space, 1 Comma, 2 Slash and 3 Semicolon; the explicit conversions round-trip these
        /// codes.
        /// </summary>
        private readonly byte _value;

        private ListSeparator(byte value)
        {
            _value = value;
        }

        public static readonly ListSeparator Space = new ListSeparator(0);

        public static readonly ListSeparator Comma = new ListSeparator(1);

        public static readonly ListSeparator Slash = new ListSeparator(2);

        public static readonly ListSeparator Semicolon = new ListSeparator(3);

        public override string ToString()
        {
            return this.ToText();
        }

        public bool Equals(ListSeparator other)
        {
            return _value == other._value;
        }

        /// <summary>
        /// Boxes the argument and reuses Equals(object), which handles null and other types.
        /// </summary>
        public bool Equals(IIdentifier other)
        {
            return Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is ListSeparator && Equals((ListSeparator)obj);
        }

        public static bool operator ==(ListSeparator first, ListSeparator second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(ListSeparator first, ListSeparator second)
        {
            return !first.Equals(second);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public static explicit operator byte(ListSeparator separator)
        {
            return separator._value;
        }

        /// <summary>
        /// Maps a byte back to the matching static instance; any code above 3 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static explicit operator ListSeparator(byte value)
        {
            switch (value)
            {
                case 0:
                    return Space;
                case 1:
                    return Comma;
                case 2:
                    return Slash;
                case 3:
                    return Semicolon;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.Lookup(678464319), value, StringTable.Lookup(678464308));
            }
        }
    }

    internal struct ValueKeyword : IEquatable<ValueKeyword>, IIdentifier, IEquatable<IIdentifier>
    {
        /// <summary>
        /// Codes 0 to 10 match the static instances below; Unset, code 0, prints as an empty
        /// string.
        /// </summary>
        private readonly byte _value;

        private ValueKeyword(byte value)
        {
            _value = value;
        }

        public static readonly ValueKeyword Unset = new ValueKeyword(0);

        public static readonly ValueKeyword Normal = new ValueKeyword(1);

        public static readonly ValueKeyword Inherited = new ValueKeyword(2);

        public static readonly ValueKeyword Initial = new ValueKeyword(3);

        public static readonly ValueKeyword Auto = new ValueKeyword(4);

        public static readonly ValueKeyword Full = new ValueKeyword(5);

        public static readonly ValueKeyword Half = new ValueKeyword(6);

        public static readonly ValueKeyword Wide = new ValueKeyword(7);

        public static readonly ValueKeyword Narrow = new ValueKeyword(8);

        public static readonly ValueKeyword Tall = new ValueKeyword(9);

        public static readonly ValueKeyword Short = new ValueKeyword(10);

        /// <summary>
        /// Each defined keyword reads its text from StringTable; 0 and any undefined code give
        /// string.Empty.
        /// </summary>
        public override string ToString()
        {
            switch (_value)
            {
                case 1:
                    return StringTable.Lookup(678461848);
                case 2:
                    return StringTable.Lookup(678461847);
                case 3:
                    return StringTable.Lookup(678461934);
                case 4:
                    return StringTable.Lookup(678461925);
                case 5:
                    return StringTable.Lookup(678461948);
                case 6:
                    return StringTable.Lookup(678461899);
                case 7:
                    return StringTable.Lookup(678461894);
                case 8:
                    return StringTable.Lookup(678461905);
                case 9:
                    return StringTable.Lookup(678461740);
                case 10:
                    return StringTable.Lookup(678461752);
                case 0:
                default:
                    return string.Empty;
            }
        }

        public bool Equals(ValueKeyword other)
        {
            return _value == other._value;
        }

        public bool Equals(IIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return other is ValueKeyword && Equals((ValueKeyword)other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is ValueKeyword && Equals((ValueKeyword)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public static bool operator ==(ValueKeyword first, ValueKeyword second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(ValueKeyword first, ValueKeyword second)
        {
            return !first.Equals(second);
        }

        public static explicit operator byte(ValueKeyword keyword)
        {
            return keyword._value;
        }

        /// <summary>
        /// Codes above 10 throw ArgumentException, not the ArgumentOutOfRangeException that
        /// ListSeparator uses.
        /// </summary>
        public static explicit operator ValueKeyword(byte value)
        {
            switch (value)
            {
                case 0:
                    return Unset;
                case 1:
                    return Normal;
                case 2:
                    return Inherited;
                case 3:
                    return Initial;
                case 4:
                    return Auto;
                case 5:
                    return Full;
                case 6:
                    return Half;
                case 7:
                    return Wide;
                case 8:
                    return Narrow;
                case 9:
                    return Tall;
                case 10:
                    return Short;
                default:
                    throw new ArgumentException(StringTable.Lookup(678461783), StringTable.Lookup(678461690));
            }
        }
    }

    internal sealed partial class ValueCollection : Collection<CompoundValue>, IEquatable<ValueCollection>
    {
        public ValueCollection()
        {
        }

        /// <summary>
        /// A null item is rejected with ArgumentNullException before it can become the only
        /// element.
        /// </summary>
        public ValueCollection(CompoundValue value) : this()
        {
            if (value == null)
            {
                throw new ArgumentNullException(StringTable.Lookup(678465175));
            }

            Add(value);
        }

        /// <summary>
        /// Joins items with a looked-up separator between neighbours but not after the last, so
        /// three items give a, sep, b, sep, c; an empty collection gives string.Empty.
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty())
            {
                return string.Empty;
            }

            StringBuilder builder = StringBuilderPool.RentBuilder();

            for (int i = 0; i < Count - 1; i++)
            {
                CompoundValue item = base[i];
                builder.Append(item.ToString());
                builder.Append(StringTable.Lookup(678439662));
            }

            // Appending the last item outside the loop is what keeps a trailing separator off the
            // output.
            builder.Append(base[Count - 1].ToString());

            return StringBuilderPool.ReturnBuilder(builder);
        }

        public bool Equals(ValueCollection other)
        {
            return AreEqual(this, other);
        }
    }

    internal partial struct PageSize2 : IEquatable<PageSize2>, IIdentifier, IEquatable<IIdentifier>, ITextNode, ITextSerializer, IEquatable<ITextNode>
    {
        public const string Name = "size";

        /// <summary>
        /// Compared and hashed together with both lengths; Default uses 0 with zero width and
        /// height.
        /// </summary>
        private readonly byte _kind;

        private readonly CssLength2 _width;

        private readonly CssLength2 _height;

        private PageSize2(byte kind, CssLength2 width, CssLength2 height)
        {
            _kind = kind;
            _width = width;
            _height = height;
        }

        internal static readonly PageSize2 Default = new PageSize2(0, CssLength2.Zero, CssLength2.Zero);

        /// <summary>
        /// Chooses text in this order: auto; then lengths, printed as one value when width equals
        /// height or as width, separator, height; then keyword and orientation joined by the
        /// separator; then the keyword alone; and finally the lowercased orientation name, such as
        /// landscape.
        /// </summary>
        public override string ToString()
        {
            if (IsAuto())
            {
                return StringTable.Lookup(678474246);
            }

            if (this.HasLengths())
            {
                if (GetWidth() == GetHeight())
                {
                    return GetWidth().ToString();
                }

                return string.Concat(GetWidth().ToString(), StringTable.Lookup(678437205), GetHeight().ToString());
            }

            // Reaching here means the value is neither auto nor lengths; with no keyword and no
            // orientation there is nothing to print, so it throws InvalidOperationException.
            if (GetValueKeyword() == ValueKeyword.Unset && GetOrientation() == Orientation.Absent)
            {
                throw new InvalidOperationException(StringTable.Lookup(678462388));
            }

            if (GetValueKeyword() != ValueKeyword.Unset && GetOrientation() != Orientation.Absent)
            {
                return string.Concat(GetValueKeyword().ToString(), StringTable.Lookup(678437205), GetOrientation().ToString().ToLowerInvariant());
            }

            if (GetValueKeyword() != ValueKeyword.Unset && GetOrientation() == Orientation.Absent)
            {
                return GetValueKeyword().ToString();
            }

            return GetOrientation().ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Equal only when the kind and both lengths match, the same fields GetHashCode mixes.
        /// </summary>
        public bool Equals(PageSize2 other)
        {
            return _kind == other._kind && _width == other._width && _height == other._height;
        }

        public bool Equals(IIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            return other is PageSize2 && Equals((PageSize2)other);
        }

        public bool Equals(ITextNode other)
        {
            if (other == null)
            {
                return false;
            }

            return other is PageSize2 && Equals((PageSize2)other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is PageSize2 && Equals((PageSize2)obj);
        }

        public static bool operator ==(PageSize2 first, PageSize2 second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(PageSize2 first, PageSize2 second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// Mixes kind, width and height by multiplying by 397 and xoring, over the same fields that
        /// Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return (_kind.GetHashCode() * 397 ^ _width.GetHashCode()) * 397 ^ _height.GetHashCode();
        }

        internal enum Orientation : byte
        {
            Absent = 0,
            Portrait = 1,
            Landscape = 2,
        }
    }

    internal sealed partial class CompoundValue : IEquatable<CompoundValue>
    {
        /// <summary>
        /// Null text prints as empty in ToString.
        /// </summary>
        private string _text;

        private short _flags;

        /// <summary>
        /// Sets the text and flags directly, unlike the public constructors, which go through
        /// SetText and AddSeparator.
        /// </summary>
        private CompoundValue(string text, short flags)
        {
            _text = text;
            _flags = flags;
        }

        public CompoundValue(string text)
        {
            this.SetText(text);
        }

        public CompoundValue(ListSeparator separator)
        {
            AddSeparator(separator);
        }

        public CompoundValue(string text, ListSeparator separator)
        {
            this.SetText(text);
            AddSeparator(separator);
        }

        /// <summary>
        /// After the base text, appends a looked-up joiner and the lowercased separator text for
        /// each separator, taken by one-based index.
        /// </summary>
        public override string ToString()
        {
            string text = _text == null ? string.Empty : _text;

            for (int i = 1; i <= GetSeparatorCount(); i++)
            {
                ListSeparator separator = GetSeparator(i);
                text = text + StringTable.Lookup(678465183) + separator.ToString().ToLowerInvariant();
            }

            return text;
        }

        public bool Equals(CompoundValue other)
        {
            return AreEqual(this, other);
        }

        /// <summary>
        /// Null is never equal, and the same reference is equal without calling AreEqual.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is CompoundValue && Equals((CompoundValue)obj);
        }

        /// <summary>
        /// Both operators pass their operands straight to AreEqual, nulls included.
        /// </summary>
        public static bool operator ==(CompoundValue first, CompoundValue second)
        {
            return AreEqual(first, second);
        }

        public static bool operator !=(CompoundValue first, CompoundValue second)
        {
            return !AreEqual(first, second);
        }
    }
}
