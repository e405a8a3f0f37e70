/*
 * Represents the CSS page-break-before property as an immutable struct that holds a small code,
 * with ten static instances. Revision maps the code to its keyword, the two formatting methods
 * pass the property name and that keyword to CssWriter.vqd, and TryFromKeyword parses a keyword
 * back. Equality and hashing use the code alone.
 */
using System;
using System.IO;

internal struct PageBreakBeforeValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<PageBreakBeforeValue>
{
    public const string Name = "page-break-before";
    /// <summary>
    /// The code ranges from 0 to 9. A default-constructed struct has code 0 and so equals Auto.
    /// </summary>
    private readonly byte value;

    public static readonly PageBreakBeforeValue Auto = new PageBreakBeforeValue(0);
    public static readonly PageBreakBeforeValue Always = new PageBreakBeforeValue(1);
    public static readonly PageBreakBeforeValue Avoid = new PageBreakBeforeValue(2);
    public static readonly PageBreakBeforeValue Left = new PageBreakBeforeValue(3);
    public static readonly PageBreakBeforeValue Right = new PageBreakBeforeValue(4);
    public static readonly PageBreakBeforeValue Recto = new PageBreakBeforeValue(5);
    public static readonly PageBreakBeforeValue Verso = new PageBreakBeforeValue(6);
    public static readonly PageBreakBeforeValue Inherit = new PageBreakBeforeValue(7);
    public static readonly PageBreakBeforeValue Initial = new PageBreakBeforeValue(8);
    public static readonly PageBreakBeforeValue Unset = new PageBreakBeforeValue(9);

    private PageBreakBeforeValue(byte value)
    {
        this.value = value;
    }

    public string Version() => Name;
    public bool IsDeprecated() => false;
    public ValueKind Origin() => default(ValueKind);
    /// <summary>
    /// Returns true only for Auto (code 0).
    /// </summary>
    public bool HashKey() => value == 0;
    /// <summary>
    /// Returns true only for Inherit, Initial and Unset (codes 7 to 9).
    /// </summary>
    public bool IsStable() => value >= 7 && value <= 9;

    public string Revision()
    {
        switch (value)
        {
            case 0: return "auto";
            case 1: return "always";
            case 2: return "avoid";
            case 3: return "left";
            case 4: return "right";
            case 5: return "recto";
            case 6: return "verso";
            case 7: return "inherit";
            case 8: return "initial";
            case 9: return "unset";
        }

        // Each instance built through the static fields has a code from 0 to 9, so this throw is
        // reached only for a code outside that range.
        throw new InvalidOperationException($"Unexpected value '{value}' has occurred");
    }

    /// <summary>
    /// Returns the formatted text for the property name and the keyword of the current value.
    /// </summary>
    public string __n8d0bb5cffad157a9be152011(FormatOptions a)
    {
        string name = Name;
        string text = Revision();
        FormatOptions options = a;
        string result = CssWriter.vqd(name, text, options);
        return result;
    }

    /// <summary>
    /// Writes the same name and keyword to the writer instead of returning a string.
    /// </summary>
    public void __n8d0bb5cffad157a9be152011(FormatOptions a, TextWriter b)
    {
        string name = Name;
        string text = Revision();
        FormatOptions options = a;
        TextWriter writer = b;
        CssWriter.vqd(name, text, options, writer);
    }

    public bool Equals(PageBreakBeforeValue a) => value == a.value;

    /// <summary>
    /// Routes through Equals(object), so only a boxed PageBreakBeforeValue with the same code
    /// compares equal.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem a) => Equals((object) a);

    public override bool Equals(object a)
    {
        if (ReferenceEquals(null, a)) return false;
        return a is PageBreakBeforeValue w && Equals(w);
    }

    /// <summary>
    /// Hashes the code alone, which matches Equals, so equal values share a hash.
    /// </summary>
    public override int GetHashCode() => value.GetHashCode();

    public static bool operator ==(PageBreakBeforeValue a, PageBreakBeforeValue b) => a.Equals(b);
    public static bool operator !=(PageBreakBeforeValue a, PageBreakBeforeValue b) => !a.Equals(b);

    /// <summary>
    /// Matches ignoring case, so "AUTO" returns Auto. Only the seven keywords from auto to verso
    /// are recognised. Inherit, initial, unset, null and any unknown text return null.
    /// </summary>
    public static PageBreakBeforeValue? TryFromKeyword(string a)
    {
        if ("auto".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }

        if ("always".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Always;
        }

        if ("avoid".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Avoid;
        }

        if ("left".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Left;
        }

        if ("right".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Right;
        }

        if ("recto".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Recto;
        }

        if ("verso".Equals(a, StringComparison.OrdinalIgnoreCase))
        {
            return Verso;
        }

        return null;
    }
}
