/*
 * Represents an HTML link target as a one-byte code with four fixed instances: Self, Blank, Parent
 * and Top. Value maps each code to its keyword. WriteCss and ToCssString emit it as an attribute,
 * and TryParse turns text back into an instance. Equality, hashing and the operators all compare
 * only the stored byte.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct LinkTarget2 : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>, IEquatable<LinkTarget2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private LinkTarget2(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LinkTarget2 Self = new LinkTarget2(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LinkTarget2 Blank = new LinkTarget2(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LinkTarget2 Parent = new LinkTarget2(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LinkTarget2 Top = new LinkTarget2(3);

    public string GetValueText
    {
        get { return "target"; }
    }

    public string Value
    {
        get
        {
            // Codes 0 to 3 map to the four keywords, and any other byte throws. The private
            // constructor is only called with 0 to 3.
            switch (value)
            {
                case 0:
                    return "_self";
                case 1:
                    return "_blank";
                case 2:
                    return "_parent";
                case 3:
                    return "_top";
            }
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
        }
    }

    /// <summary>
    /// Uses the opening quote character on both sides. For example, Blank with a double quote
    /// writes: target = "_blank".
    /// </summary>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        writer.Write(GetValueText);
        writer.Write(" = ");
        writer.Write((char)attributes.GetOpeningQuote());
        writer.Write(Value);
        writer.Write((char)attributes.GetOpeningQuote());
    }

    /// <summary>
    /// Builds the same text as WriteCss, reusing argument {1} for both quotes.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        return string.Format("{0} = {1}{2}{1}", GetValueText, (char)attributes.GetOpeningQuote(), Value);
    }

    public static explicit operator byte(LinkTarget2 target)
    {
        return target.value;
    }

    public bool Equals(LinkTarget2 other)
    {
        return value == other.value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Only a boxed LinkTarget2 can be equal, so other value types with the same byte compare
        // unequal.
        if (obj is LinkTarget2)
        {
            return Equals((LinkTarget2)obj);
        }
        return false;
    }

    /// <summary>
    /// Compares against another CSS value only when it is also a LinkTarget2 and returns false for
    /// any other value type.
    /// </summary>
    bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue other)
    {
        if (other is LinkTarget2)
        {
            return Equals((LinkTarget2)other);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static bool operator ==(LinkTarget2 left, LinkTarget2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(LinkTarget2 left, LinkTarget2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns null for blank text or an unknown keyword. Otherwise it trims the text and matches
    /// without regard to case, so " _BLANK " yields Blank.
    /// </summary>
    public static LinkTarget2? TryParse(string text)
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        string trimmed = text.Trim();
        if ("_self".Equals(trimmed, StringComparison.OrdinalIgnoreCase))
        {
            return Self;
        }
        if ("_blank".Equals(trimmed, StringComparison.OrdinalIgnoreCase))
        {
            return Blank;
        }
        if ("_parent".Equals(trimmed, StringComparison.OrdinalIgnoreCase))
        {
            return Parent;
        }
        if ("_top".Equals(trimmed, StringComparison.OrdinalIgnoreCase))
        {
            return Top;
        }
        return null;
    }
}
