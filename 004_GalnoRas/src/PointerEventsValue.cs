/*
 * Models the CSS pointer-events property as a struct over a small index. Thirteen static instances
 * cover the keywords, Revision turns the index back into keyword text, and Serialize passes the
 * property name and that text to CssWriter.vqd. TryFromKeyword maps case-insensitive keyword text
 * to an instance. Equality and hashing compare only the index, and the boolean members classify
 * the index by range.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct PointerEventsValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<PointerEventsValue>
{
    public const string Name = "pointer-events";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte index;

    private PointerEventsValue(byte index)
    {
        this.index = index;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Auto = new PointerEventsValue(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue None = new PointerEventsValue(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue VisiblePainted = new PointerEventsValue(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue VisibleFill = new PointerEventsValue(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue VisibleStroke = new PointerEventsValue(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Visible = new PointerEventsValue(5);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Painted = new PointerEventsValue(6);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Fill = new PointerEventsValue(7);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Stroke = new PointerEventsValue(8);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue All = new PointerEventsValue(9);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Inherit = new PointerEventsValue(10);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Initial = new PointerEventsValue(11);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PointerEventsValue Unset = new PointerEventsValue(12);

    /// <summary>
    /// Returns the property name for every instance, not a per-keyword value.
    /// </summary>
    public string Version
    {
        get { return Name; }
    }

    public bool IsDeprecated
    {
        get { return true; }
    }

    public ValueKind Origin
    {
        get { return default(ValueKind); }
    }

    /// <summary>
    /// True only for Auto, which is index 0.
    /// </summary>
    public bool HashKey
    {
        get { return this.index == 0; }
    }

    /// <summary>
    /// Covers Inherit, Initial and Unset, which are indices 10 to 12.
    /// </summary>
    public bool IsStable
    {
        get { return this.index >= 10 && this.index <= 12; }
    }

    /// <summary>
    /// True for the eight keywords from VisiblePainted through All, indices 2 to 9; Auto, None and
    /// indices 10 to 12 are excluded.
    /// </summary>
    public bool IsVisibilityKeyword()
    {
        return this.index >= 2 && this.index <= 9;
    }

    public string Revision
    {
        get
        {
            // Keyword text keeps the camel case of the constants; for example, index 2 gives
            // visiblePainted.
            switch (this.index)
            {
                case 0:
                    return "auto";
                case 1:
                    return "none";
                case 2:
                    return "visiblePainted";
                case 3:
                    return "visibleFill";
                case 4:
                    return "visibleStroke";
                case 5:
                    return "visible";
                case 6:
                    return "painted";
                case 7:
                    return "fill";
                case 8:
                    return "stroke";
                case 9:
                    return "all";
                case 10:
                    return "inherit";
                case 11:
                    return "initial";
                case 12:
                    return "unset";
            }
            // Reached only for an index outside 0 to 12.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.index));
        }
    }

    public string Serialize(FormatOptions options)
    {
        // Both overloads build the same content: this one returns a string, and the other writes
        // to the supplied writer.
        return CssWriter.vqd(Name, this.Revision, options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.vqd(Name, this.Revision, options, writer);
    }

    public bool Equals(PointerEventsValue other)
    {
        return this.index == other.index;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through the object overload, so the result is true only when other is a
        // PointerEventsValue with the same index; any other IVersionedItem compares unequal.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }
        // Only a boxed PointerEventsValue can compare equal; any other type gives false.
        if (obj is PointerEventsValue)
        {
            return this.Equals((PointerEventsValue)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Hashing the index matches Equals, so equal values share a hash code.
        return this.index.GetHashCode();
    }

    public static bool operator ==(PointerEventsValue left, PointerEventsValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(PointerEventsValue left, PointerEventsValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Tries each keyword in turn with an ordinal case-insensitive comparison, so AUTO and auto
    /// both give Auto. Only indices 0 to 9 are matched; inherit, initial, unset, null and any
    /// unknown text return null.
    /// </summary>
    public static PointerEventsValue? TryFromKeyword(string keyword)
    {
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }
        if ("visiblePainted".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return VisiblePainted;
        }
        if ("visibleFill".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return VisibleFill;
        }
        if ("visibleStroke".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return VisibleStroke;
        }
        if ("visible".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Visible;
        }
        if ("painted".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Painted;
        }
        if ("fill".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Fill;
        }
        if ("stroke".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Stroke;
        }
        if ("all".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return All;
        }
        return null;
    }
}
