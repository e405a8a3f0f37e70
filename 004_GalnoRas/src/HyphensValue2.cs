/*
 * Represents one keyword of the CSS hyphens property as a small value type whose byte code selects
 * one of six shared instances. Revision turns the code into its keyword text, which both ToString
 * overloads pass to CssWriter under the property name. TryFromKeyword parses text back, ignoring
 * case. Equality, hashing and the operators compare only the code, so two instances with the same
 * keyword are interchangeable.
 */
using System;
using System.IO;
using System.Diagnostics;

internal struct HyphensValue2
    : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<HyphensValue2>
{
    public const string Name = "hyphens";

    /// <summary>
    /// Codes 0 to 5 map to manual, none, auto, inherit, initial and unset, as Revision lists. The
    /// constructor is private and used only by the static fields, and default(HyphensValue2) has
    /// code 0, so it behaves as Manual.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;

    private HyphensValue2(byte value)
    {
        code = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 Manual = new HyphensValue2(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 None = new HyphensValue2(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 Auto = new HyphensValue2(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 Inherit = new HyphensValue2(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 Initial = new HyphensValue2(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly HyphensValue2 Unset = new HyphensValue2(5);

    public string Version { get { return Name; } }

    public bool IsDeprecated { get { return true; } }

    public ValueKind Origin { get { return ValueKind.Keyword; } }

    /// <summary>
    /// True only for manual, code 0.
    /// </summary>
    public bool HashKey { get { return code == 0; } }

    /// <summary>
    /// True for the three CSS-wide keywords inherit, initial and unset, codes 3 to 5.
    /// </summary>
    public bool IsStable { get { return ((code >= 3) && (code <= 5)); } }

    public string Revision
    {
        get
        {
            switch (code)
            {
                case 0:
                    return "manual";
                case 1:
                    return "none";
                case 2:
                    return "auto";
                case 3:
                    return "inherit";
                case 4:
                    return "initial";
                case 5:
                    return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", code));
            }
        }
    }

    public string ToString(FormatOptions provider)
    {
        return CssWriter.FormatProperty(Name, Revision, provider);
    }

    public void ToString(FormatOptions provider, TextWriter writer)
    {
        CssWriter.FormatProperty(Name, Revision, provider, writer);
    }

    public bool Equals(HyphensValue2 other) { return this.code == other.code; }

    /// <summary>
    /// Boxing routes the call to Equals(object), so any other IVersionedItem type yields false.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other) { return this.Equals((object)other); }

    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }
        if (!(obj is HyphensValue2))
        {
            return false;
        }
        return this.Equals((HyphensValue2)obj);
    }

    public override int GetHashCode() { return this.code.GetHashCode(); }

    public static bool operator ==(HyphensValue2 a, HyphensValue2 b) { return a.Equals(b); }

    public static bool operator !=(HyphensValue2 a, HyphensValue2 b) { return !a.Equals(b); }

    /// <summary>
    /// Only manual, none and auto are recognised, in any case, so "AUTO" returns Auto. Inherit,
    /// initial, unset or any other text returns null.
    /// </summary>
    public static HyphensValue2? TryFromKeyword(string keyword)
    {
        if ("manual".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Manual;
        }
        if ("none".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        return null;
    }
}
