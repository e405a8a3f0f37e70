/*
 * Models the border-collapse property as a small value type that holds one of five keyword codes,
 * with a shared static instance for each code. KeywordText maps the code back to its keyword. Both
 * Serialize overloads pass the property name and that keyword to MarkupWriter: one returns the
 * text and the other writes it to a TextWriter. TryFromKeyword parses only the two non-global
 * keywords, so it never yields inherit, initial or unset. Equality and hashing compare only the
 * code byte.
 */
using System;
using System.IO;

internal struct BorderCollapse : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderCollapse>
{
    public const string Name = "border-collapse";

    public static readonly BorderCollapse Collapse = new BorderCollapse(0);
    public static readonly BorderCollapse Separate = new BorderCollapse(1);
    public static readonly BorderCollapse Inherit = new BorderCollapse(2);
    public static readonly BorderCollapse Initial = new BorderCollapse(3);
    public static readonly BorderCollapse Unset = new BorderCollapse(4);

    /// <summary>
    /// Holds a code from 0 to 4, in the same order as the static fields. Because
    /// default(BorderCollapse) also has code 0, it equals Collapse.
    /// </summary>
    private readonly byte value;

    private BorderCollapse(byte code)
    {
        value = code;
    }

    public string InitialKeyword
    {
        get
        {
            return Name;
        }
    }

    public bool HasContent
    {
        get
        {
            return true;
        }
    }

    public ValueKind2 ValueKind
    {
        get
        {
            return ValueKind2.Separate;
        }
    }

    public string KeywordText
    {
        get
        {
            switch (value)
            {
                case 0:
                    return "collapse";
                case 1:
                    return "separate";
                case 2:
                    return "inherit";
                case 3:
                    return "initial";
                case 4:
                    return "unset";
                default:
                    // This is reached only for a code outside 0..4, which none of the five static
                    // instances carries.
                    throw new InvalidOperationException(string.Format("Unexpected {0}.File", value));
            }
        }
    }

    public bool IsCollapse
    {
        get
        {
            return value == 0;
        }
    }

    public bool IsGlobalKeyword
    {
        get
        {
            // Codes 2, 3 and 4 are inherit, initial and unset, so Collapse and Separate give
            // false.
            return value >= 2 && value <= 4;
        }
    }

    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(Name, KeywordText, state);
    }

    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(Name, KeywordText, state, writer);
    }

    public bool Equals(BorderCollapse other)
    {
        return value == other.value;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Goes through the object overload, so null or a node of another type gives false, and a
        // boxed BorderCollapse compares codes.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
            return false;
        return obj is BorderCollapse && Equals((BorderCollapse)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(BorderCollapse left, BorderCollapse right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(BorderCollapse left, BorderCollapse right)
    {
        return !left.Equals(right);
    }

    public static BorderCollapse? TryFromKeyword(string keyword)
    {
        // The match ignores case, so "Collapse" and "SEPARATE" both succeed. Null, the global
        // keywords and any other text return null.
        if ("collapse".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Collapse;
        if ("separate".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            return Separate;
        return null;
    }
}
