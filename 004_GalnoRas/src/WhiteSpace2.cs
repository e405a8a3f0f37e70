/*
 * Models the CSS white-space property as a one-byte code: codes 0 to 4 are the five keyword values
 * and codes 5 to 7 are the three CSS-wide keywords. Revision maps a code to its keyword text, and
 * the serializer methods pass the property name and that text to CssWriter. TryFromKeyword parses
 * text back, but only for the first five values. Equality and hashing use the code alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal struct WhiteSpace2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<WhiteSpace2>
{
    public const string Name = "white-space";
    
    /// <summary>
    /// Only the static instances set this, since the constructor is private; a default(WhiteSpace2)
    /// holds zero and so equals Normal.
    /// </summary>
    private readonly byte kind;
    private WhiteSpace2(byte value)
    {
        kind = value;
    }

    public static readonly WhiteSpace2 Normal = new WhiteSpace2(0);
    public static readonly WhiteSpace2 NoWrap = new WhiteSpace2(1);
    public static readonly WhiteSpace2 Pre = new WhiteSpace2(2);
    public static readonly WhiteSpace2 PreWrap = new WhiteSpace2(3);
    public static readonly WhiteSpace2 PreLine = new WhiteSpace2(4);
    public static readonly WhiteSpace2 Inherit = new WhiteSpace2(5);
    public static readonly WhiteSpace2 Initial = new WhiteSpace2(6);
    public static readonly WhiteSpace2 Unset = new WhiteSpace2(7);
    
    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return true;
    }

    public ValueKind Origin()
    {
        return ValueKind.and;
    }

    /// <summary>
    /// True only for code 0 (Normal), which includes a default-initialized value.
    /// </summary>
    public bool HashKey()
    {
        return this.kind == 0;
    }

    /// <summary>
    /// True for codes 5 to 7 (inherit, initial and unset) and false for the keyword values.
    /// </summary>
    public bool IsStable()
    {
        if (this.kind >= 5 && this.kind <= 7)
        {
            return true;
        }
        
        return false;
    }

    public string Revision()
    {
        switch (kind)
        {
            case 0: return "normal";
            case 1: return "nowrap";
            case 2: return "pre";
            case 3: return "pre-wrap";
            case 4: return "pre-line";
            case 5: return "inherit";
            case 6: return "initial";
            case 7: return "unset";
        }
        
        // Reached only for codes above 7, which no static instance uses.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }
    
    public string __n8d0bb5cffad157a9be152011(FormatOptions pm)
    {
        return CssWriter.vqd(Name, Revision(), pm);
    }
    
    public void __n8d0bb5cffad157a9be152011(FormatOptions pm, System.IO.TextWriter wri)
    {
        CssWriter.vqd(Name, Revision(), pm, wri);
    }

    /// <summary>
    /// Goes through Equals(object), so only a boxed WhiteSpace2 with the same code compares equal.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return this.Equals((object) other);
    }

    public bool Equals(WhiteSpace2 other)
    {
        return this.kind == other.kind;
    }

    public override bool Equals(object other)
    {
        if (ValueValidator.IsNull(other))
        {
            return false;
        }

        if (other is WhiteSpace2)
        {
            return this.Equals((WhiteSpace2)other);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return kind.GetHashCode();
    }

    /// <summary>
    /// Compares through Equals(WhiteSpace2), so only the code counts.
    /// </summary>
    public static bool operator ==(WhiteSpace2 lhs, WhiteSpace2 rhs)
    {
        return lhs.Equals(rhs);
    }

    public static bool operator !=(WhiteSpace2 lhs, WhiteSpace2 rhs)
    {
        return !lhs.Equals(rhs);
    }

    /// <summary>
    /// Matching ignores case, so "PRE-WRAP" gives PreWrap; inherit, initial, unset and any unknown
    /// text all give null.
    /// </summary>
    public static WhiteSpace2? TryFromKeyword(string keyword)
    {
        if ("normal".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Normal;
        }
        
        if ("nowrap".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return NoWrap;
        }
        
        if ("pre".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Pre;
        }
        
        if ("pre-wrap".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return PreWrap;
        }
        
        if ("pre-line".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return PreLine;
        }

        return null;
    }
}
