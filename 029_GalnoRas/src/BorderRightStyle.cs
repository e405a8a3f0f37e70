/*
 * Holds one border-right-style value as a single byte code. Codes 0 to 9 map onto BorderStyle2
 * values through FromCode. Codes 10, 11 and 12 are the keywords behind Dotted, Dashed and Double.
 * GetValueText turns the code into text, and both Serialize overloads pass that text with the
 * component name to MarkupWriter. Equality and hashing look only at the code, so two separately
 * built instances with the same code are equal.
 */
using System;
using System.IO;
internal struct BorderRightStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderRightStyle>
{
    public const string Name = "border-right-style";
    private readonly byte code;
    private BorderRightStyle(byte value)
    {
        code = value;
    }
    /// <summary>
    /// Unset takes whatever code BorderStyle2.None reports, so IsDefault is true for it only if
    /// that code is 0.
    /// </summary>
    public static readonly BorderRightStyle Unset = FromRuleValue(BorderStyle2.None);
    /// <summary>
    /// Codes 10 to 12 lie outside the standard range, so IsKeyword is true for these three and
    /// ToRuleValue throws for them.
    /// </summary>
    public static readonly BorderRightStyle Dotted = new BorderRightStyle(10);
    public static readonly BorderRightStyle Dashed = new BorderRightStyle(11);
    public static readonly BorderRightStyle Double = new BorderRightStyle(12);
    public string ComponentName()
    {
        return StringTable.Lookup(678575953);
    }
    public bool HasContent()
    {
        return false;
    }
    public ValueKind2 GetValueKind()
    {
        return ValueKind2.BorderStyle;
    }
    public bool IsDefault()
    {
        return code == 0;
    }
    public bool IsKeyword()
    {
        return code >= 10 && code <= 12;
    }
    public bool IsStandardValue()
    {
        // The range 0 to 9 is the same split GetValueText uses before it hands the code to
        // BorderStyle2.FromCode.
        return code >= 0 && code < 10;
    }
    public BorderStyle2 ToRuleValue()
    {
        if (IsStandardValue())
        {
            return BorderStyle2.FromCode(code);
        }
        throw new InvalidOperationException(StringTable.Lookup(678578778));
    }
    public string GetValueText()
    {
        if (code >= 0 && code < 10)
        {
            return BorderStyle2.FromCode(code).GetKeyword();
        }
        if (code == 10) return StringTable.Lookup(678468093);
        if (code == 11) return StringTable.Lookup(678468047);
        if (code == 12) return StringTable.Lookup(678467897);
        // Any code above 12 has no text. The constructor is private, so outside a default struct
        // such a code can only arrive through FromRuleValue.
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), code));
    }
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678575953), GetValueText(), state);
    }
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678575953), GetValueText(), state, writer);
    }
    public bool Equals(BorderRightStyle other)
    {
        return code == other.code;
    }
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Goes through the object overload, so any node that is not a BorderRightStyle compares
        // unequal.
        return Equals((object) other);
    }
    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        return other is BorderRightStyle && Equals((BorderRightStyle) other);
    }
    public override int GetHashCode()
    {
        return code.GetHashCode();
    }
    public static bool operator ==(BorderRightStyle left, BorderRightStyle right)
    {
        return left.code == right.code;
    }
    public static bool operator !=(BorderRightStyle left, BorderRightStyle right)
    {
        return !(left.code == right.code);
    }
    /// <summary>
    /// Wraps the BorderStyle2 code without checking it. A code outside 0 to 12 is accepted here and
    /// only makes GetValueText throw later.
    /// </summary>
    public static BorderRightStyle FromRuleValue(BorderStyle2 style)
    {
        return new BorderRightStyle(style.GetCode());
    }
}
