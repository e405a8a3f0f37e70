/*
 * Holds one CSS background-position value. The value is either a global keyword (inherit, initial
 * or unset), stored as a byte tag with no positions, or a list of positions. Instances come from
 * the private constructors, reached through the shared static instances, Parse, FromPosition and
 * FromPositions. Revision renders the value text, and both ToString overloads pass that text with
 * Name to CssWriter. Equality compares the tag first and compares the positions one by one only
 * for non-keyword values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
///     Background-position CSS3 Property Implementation. This is a Read Only object!
///     <para />
///     Defining Document: http://www.w3.org/TR/2011/WD-css3-background-20110113/#background-position
/// </summary>
internal sealed class BackgroundPositionValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BackgroundPositionValue>
{
    /// <summary>
    /// Version returns this, and both ToString overloads use it as the property name.
    /// </summary>
    public const string Name = "background-position";

    #region Consts

    /// <summary>
    /// Tags for _specialType. 0 means the instance carries positions. IsStable treats 1 to 3 as
    /// keywords, and TestEquality treats any tag above 0 as having no positions to compare.
    /// </summary>
    private const byte VALUE_TYPE_UNDEFINED = 0;
    private const byte VALUE_TYPE_INHERIT = 1;
    private const byte VALUE_TYPE_INITIALIZE = 2;
    private const byte VALUE_TYPE_UNSET = 3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private readonly byte _specialType;

    /// <summary>
    /// Stays null for keyword instances because the byte constructor never assigns it, so every
    /// reader checks the tag before touching it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private readonly PointList<BackgroundPosition2> _positions;

    #endregion Consts

    #region Static Consts

    /// <summary>
    /// Holds a single BackgroundPosition2.Origin position under the undefined tag.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    public static readonly BackgroundPositionValue Default = new BackgroundPositionValue(BackgroundPosition2.Origin);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    public static readonly BackgroundPositionValue Inherit = new BackgroundPositionValue(VALUE_TYPE_INHERIT);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    public static readonly BackgroundPositionValue Initial = new BackgroundPositionValue(VALUE_TYPE_INITIALIZE);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    public static readonly BackgroundPositionValue Unset = new BackgroundPositionValue(VALUE_TYPE_UNSET);

    #endregion Static Consts

    #region Constructor

    /// <summary>
    /// Only the static keyword instances call this constructor, passing the constants 1, 2 or 3.
    /// </summary>
    private BackgroundPositionValue(byte specialType) : base()
    {
        _specialType = specialType;
    }

    private BackgroundPositionValue(BackgroundPosition2 value)
        : base()
    {
        _specialType = VALUE_TYPE_UNDEFINED;
        _positions = new PointList<BackgroundPosition2>(value);
    }

    /// <summary>
    /// Stores the list reference as given. FromPositions builds a new PointList from the caller's
    /// sequence before calling here.
    /// </summary>
    private BackgroundPositionValue(PointList<BackgroundPosition2> values) : base()
    {
        _specialType = VALUE_TYPE_UNDEFINED;
        _positions = values;
    }

    #endregion Constructor

    #region Properties

    public string Version()
    {
        return BackgroundPositionValue.Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.BackgroundPosition;
    }

    public bool HashKey()
    {
        // The tag is checked first, so keyword instances never dereference the null _positions.
        // The result is true only for exactly one position whose own HashKey is true.
        return _specialType == VALUE_TYPE_UNDEFINED && _positions.Count == 1 && _positions.First().HashKey();
    }

    /// <summary>
    /// Can check if this property has global value.
    /// </summary>
    /// <returns>
    /// Returns true if this is global value.
    /// </returns>
    public bool IsStable()
    {
        // True for tags 1 to 3, that is, the inherit, initial and unset instances.
        return _specialType > VALUE_TYPE_UNDEFINED && _specialType <= VALUE_TYPE_UNSET;
    }

    /// <summary>
    /// Can return positions for background on X and Y axis.
    /// </summary>
    /// <returns>
    /// List of background-position values.
    /// </returns>
    /// <exception cref="System.InvalidOperationException">This 'background-position' instance has a global value</exception>
    public PointList<BackgroundPosition2> GetPositions()
    {
        // Keyword instances have no positions to return.
        if(IsStable())
        {
            throw new InvalidOperationException("This 'background-position' instance has a global value");
        }

        return _positions;
    }

    #endregion Properties

    #region Methods

    public string Revision()
    {
        // For positions A, B and C the result is "A, B, C". Keyword instances return their keyword
        // in lower case.
        switch(_specialType)
        {
        case VALUE_TYPE_UNDEFINED: 
            {
                // A single hashable position is returned directly, which skips renting a pooled
                // builder.
                if(HashKey())
                {
                    return _positions.First().ToString();
                }

                System.Text.StringBuilder sb = StringBuilderPool2.Rent();
                sb.Append(_positions.First().ToString());

                for(int counter = 1; counter < _positions.Count; counter++)
                {
                    sb.Append(", ");
                    BackgroundPosition2 value = (_positions[counter]);
                    sb.Append(value.ToString());
                }

                // Return hands the builder back to the pool and yields the built string.
                return StringBuilderPool2.Return(sb);
            }
        case VALUE_TYPE_INHERIT: return "inherit";
        case VALUE_TYPE_INITIALIZE: return "initial";
        case VALUE_TYPE_UNSET: return "unset";
        // Reached only if a tag outside 0 to 3 is stored.
        default: throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _specialType));
        }
    }

    public string ToString(FormatOptions context)
    {
        string propertyName = Name;
        string propertyValue = this.Revision();
        FormatOptions ctx = context;
        return CssWriter.PropertyNameValueToString(propertyName, propertyValue, ctx);
    }

    /// <summary>
    /// Same text as the overload above, but written to the given writer rather than returned.
    /// </summary>
    public void ToString(FormatOptions context, TextWriter writer)
    {
        string propertyName = Name;
        string propertyValue = this.Revision();
        FormatOptions ctx = context;
        TextWriter output = writer;
        CssWriter.PropertyNameValueToString(propertyName, propertyValue, ctx, output);
    }

    /// <summary>
    /// Checks run in this order: reference identity, null, tag, keyword short-circuit, count, then
    /// each element using BackgroundPosition2's != operator. Two distinct Inherit-tagged objects
    /// compare equal.
    /// </summary>
    private static bool TestEquality(BackgroundPositionValue a, BackgroundPositionValue b)
    {
        if(object.ReferenceEquals(a, b))
        {
            return true;
        }

        if(b == null || a == null)
        {
            return false;
        }

        if(a._specialType != b._specialType)
        {
            return false;
        }

        // Keyword instances stop here because their _positions is null.
        if(a._specialType > VALUE_TYPE_UNDEFINED)
        {
            return true;
        }

        if(a._positions.Count != b._positions.Count)
        {
            return false;
        }

        for(int i = 0; i < a._positions.Count; i++)
        {
            BackgroundPosition2 ar = a._positions[i];
            BackgroundPosition2 br = b._positions[i];
            if(ar != br)
            {
                return false;
            }
        }

        return true;
    }

    private static bool TestEquality(BackgroundPositionValue a, object b)
    {
        // An argument that is not a BackgroundPositionValue becomes null, so it compares unequal
        // to a non-null instance.
        BackgroundPositionValue bv = b as BackgroundPositionValue;
        return TestEquality(a, bv);
    }

    public bool Equals(BackgroundPositionValue other)
    {
        return TestEquality(this, other);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return TestEquality(this, (object)other);
    }

    public override bool Equals(object obj)
    {
        return TestEquality(this, obj);
    }

    /// <summary>
    /// Two null references compare equal, and one null compares unequal, through the checks in
    /// TestEquality.
    /// </summary>
    public static bool operator==(BackgroundPositionValue a, BackgroundPositionValue b)
    {
        return TestEquality(a, b);
    }

    public static bool operator !=(BackgroundPositionValue a, BackgroundPositionValue b)
    {
        return !TestEquality(a, b);
    }

    #endregion Methods

    #region Static Members

    /// <summary>
    /// Unlike the one-argument overload, this does not look for the global keywords.
    /// </summary>
    public static BackgroundPositionValue Parse(string oneKeyword, string twoKeywords)
    {
        return FromPosition(BackgroundPosition2.Parse(oneKeyword, twoKeywords));
    }

    public static BackgroundPositionValue Parse(string oneKeyword)
    {
        // Input that the helper reports as whitespace-only is rejected before trimming.
        if(TextDirectionHelper.IsWhiteSpaceOnly(oneKeyword))
        {
            throw new ArgumentException("Keyword cannot be NULL, empty or whitespace", "oneKeyword");
        }

        // After trimming, keywords match case-insensitively and return the shared instances, so "
        // Inherit " yields Inherit. Any other text is parsed as a single position.
        oneKeyword = oneKeyword.Trim();

        // We may have global value!
        if(oneKeyword.Equals("inherit", StringComparison.OrdinalIgnoreCase))
        {
            return Inherit;
        }

        if(oneKeyword.Equals("initial", StringComparison.OrdinalIgnoreCase))
        {
            return Initial;
        }

        if(oneKeyword.Equals("unset", StringComparison.OrdinalIgnoreCase))
        {
            return Unset;
        }

        return FromPosition(BackgroundPosition2.Parse(oneKeyword));
    }

    public static BackgroundPositionValue FromPosition(BackgroundPosition2 value)
    {
        return new BackgroundPositionValue(value);
    }

    public static BackgroundPositionValue FromPositions(IEnumerable<BackgroundPosition2> positions)
    {
        // An empty sequence is accepted and yields a value with zero positions.
        if(positions == null)
        {
            throw new ArgumentNullException("positions");
        }

        return new BackgroundPositionValue(new PointList<BackgroundPosition2>(positions));
    }

    #endregion Static Members
}
