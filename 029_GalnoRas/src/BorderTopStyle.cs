/*
 * Holds a border-top-style value as one byte. Codes 0x00 to 0x09 come from a BorderStyle2 through
 * FromKeyword, and 0x0a to 0x0c are the Inherit, Unset and Revert fields. GetValueText turns the
 * code into text, either the style's keyword or a table string, and both Serialize overloads pass
 * that text with the property name to MarkupWriter. Equality and hashing use the code alone.
 */
using System;
using System.Linq;
using System.IO;

internal struct BorderTopStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderTopStyle>
{
    public const String Name = "border-top-style";
    private readonly byte code;
    private BorderTopStyle(byte value)
    {
        code = value;
    }
    public static readonly BorderTopStyle Default = FromKeyword(BorderStyle2.None);
    public static readonly BorderTopStyle Inherit = new BorderTopStyle(0x0a);
    public static readonly BorderTopStyle Unset = new BorderTopStyle(0x0b);
    public static readonly BorderTopStyle Revert = new BorderTopStyle(0x0c);
    public String GetKeyword()
    {
        return StringTable.Lookup(678574513);
    }
    public bool HasContent()
    {
        return false;
    }
    public ValueKind2 GetValueKind()
    {
        return ValueKind2.Keyword;
    }
    public bool IsDefault()
    {
        return code == 0x00;
    }
    public bool IsExtended()
    {
        // True for Inherit, Unset and Revert and for any other code above 0x09.
        return code > 0x09;
    }
    public bool IsValid()
    {
        // The lower test always holds for a byte, so this is true exactly for codes 0x00 to 0x09,
        // the opposite of IsExtended.
        return code >= 0x00 && !(code > 0x09);
    }
    public BorderStyle2 ToKeyword()
    {
        // Extended codes throw here; the others map back through BorderStyle2.FromCode.
        if (this.IsValid())
        {
            return BorderStyle2.FromCode(code);
        }
        throw new InvalidOperationException(StringTable.Lookup(678578778));
    }
    public String GetValueText()
    {
        if (code >= 0x00 && code <= 0x09)
        {
            return BorderStyle2.FromCode(code).GetKeyword();
        }
        if (code == 0x0a)
        {
            return StringTable.Lookup(678468093);
        }
        if (code == 0x0b)
        {
            return StringTable.Lookup(678468047);
        }
        if (code == 0x0c)
        {
            return StringTable.Lookup(678467897);
        }
        // Any code above 0x0c ends here, with the code formatted into the message. Both Serialize
        // overloads call GetValueText, so they throw in the same case.
        throw new InvalidOperationException(String.Format(StringTable.Lookup(678560055), code));
    }
    public String Serialize(LayoutState state)
    {
        // The tag name is the same table string that GetKeyword returns.
        return MarkupWriter.RenderTag(StringTable.Lookup(678574513), GetValueText(), state);
    }
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678574513), GetValueText(), state, writer);
    }
    public bool Equals(BorderTopStyle other)
    {
        return code == other.code;
    }
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // The argument is boxed and compared through Equals(object), so only a BorderTopStyle with
        // the same code matches.
        return Equals((object)other);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is BorderTopStyle && Equals((BorderTopStyle)obj);
    }
    public override int GetHashCode()
    {
        return code.GetHashCode();
    }
    public static bool operator ==(BorderTopStyle left, BorderTopStyle right)
    {
        return left.code == right.code;
    }
    public static bool operator !=(BorderTopStyle left, BorderTopStyle right)
    {
        return !(left.code == right.code);
    }
    public static BorderTopStyle FromKeyword(BorderStyle2 style)
    {
        // Stores whatever GetCode returns without a range check, so a code above 0x0c would only
        // fail later, in GetValueText.
        return new BorderTopStyle(style.GetCode());
    }
}
