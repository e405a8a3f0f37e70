/*
 * Immutable value of the CSS content property. A byte kind selects one of five keyword states,
 * each held as a shared static instance, or kind 2, which carries arbitrary text. Parse matches
 * keywords case-insensitively and wraps any other input as text. RawValueText maps the kind back
 * to text for the serializer calls, and equality compares kind and text ordinally.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class ContentValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ContentValue>
{
    public const string Name = "content";

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte _kind;

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _content;

    private ContentValue(byte kind, string content)
    {
        this._kind = kind;
        this._content = content;
    }

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ContentValue Normal = new ContentValue(0, null);

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ContentValue None = new ContentValue(1, null);

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ContentValue Inherit = new ContentValue(3, null);

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ContentValue Initial = new ContentValue(4, null);

    /// <exclude />
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ContentValue Unset = new ContentValue(5, null);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind ValueKind
    {
        get { return CssValueKind.Unknown; }
    }

    public bool IsNormal
    {
        get { return _kind == 0; }
    }

    /// <summary>
    /// True for inherit, initial and unset (kinds 3 to 5), and false for normal, none and text.
    /// </summary>
    public bool IsSpecial
    {
        get { return _kind >= 3 && _kind <= 5; }
    }

    public string RawValueText
    {
        get
        {
            // For kind 2 the stored text comes back verbatim, so Parse("\"a\"") yields "\"a\""
            // here.
            switch (_kind)
            {
                case 0:
                    return "normal";
                case 1:
                    return "none";
                case 2:
                    return _content;
                case 3:
                    return "inherit";
                case 4:
                    return "initial";
                case 5:
                    return "unset";
                default:
                    throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _kind));
            }
        }
    }

    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, RawValueText, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, RawValueText, attributes, writer);
    }

    public string GetText()
    {
        ContentValue t = this;
        // Keyword instances carry no text, so only kind 2 passes this check; Normal.GetText()
        // throws.
        if (t._kind != 2)
        {
            throw new InvalidOperationException("This 'content' property contains is in a specific state and has no content list; use Value property");
        }

        return t._content;
    }

    private static bool AreEqual(ContentValue left, ContentValue right)
    {
        if (object.ReferenceEquals(left, right))
        {
            return true;
        }

        if (right is null)
        {
            return false;
        }

        // Each keyword is a single shared instance, so two equal keywords are matched by the
        // reference check above. The ordinal content comparison is therefore reached only when
        // both kinds are 2 with non-null text. A null left operand, as in null == x, returns false
        // here.
        return !(left is null) && left._kind == right._kind && left._content.Equals(right._content, StringComparison.Ordinal);
    }

    public bool Equals(ContentValue other)
    {
        ContentValue t = this;
        return AreEqual(t, other);
    }

    bool IEquatable<IValueItem>.Equals(IValueItem obj)
    {
        ContentValue t = this;
        // The cast to object routes the call to the override below, where an IValueItem that is
        // not a ContentValue becomes null in the as-cast and compares unequal.
        return t.Equals((object)obj);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        ContentValue other = obj as ContentValue;
        return AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Keyword instances hash by kind alone because their text is null; kind 1 gives 1 * 397 ^
        // 0 = 397.
        return (_kind.GetHashCode() * 397) ^ (this._content != null ? this._content.GetHashCode() : 0);
    }

    public static bool operator ==(ContentValue left, ContentValue right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(ContentValue left, ContentValue right)
    {
        return !AreEqual(left, right);
    }

    public static ContentValue Parse(string value)
    {
        // Null, empty or whitespace-only input throws an ArgumentException for the parameter
        // "value".
        if (TextDirectionAlt.IsNullOrWhiteSpace(value))
        {
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Content value"), "value");
        }

        if (value.Equals("normal", StringComparison.OrdinalIgnoreCase))
        {
            return Normal;
        }

        if (value.Equals("none", StringComparison.OrdinalIgnoreCase))
        {
            return None;
        }

        if (value.Equals("inherit", StringComparison.OrdinalIgnoreCase))
        {
            return Inherit;
        }

        if (value.Equals("initial", StringComparison.OrdinalIgnoreCase))
        {
            return Initial;
        }

        if (value.Equals("unset", StringComparison.OrdinalIgnoreCase))
        {
            return Unset;
        }

        // Input matching no keyword is kept verbatim, including case and surrounding spaces; "
        // Normal" with a leading space is not matched and becomes text.
        return new ContentValue(2, value);
    }
}
