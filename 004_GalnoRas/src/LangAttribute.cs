/*
 * Wraps a Windows LCID as a CSS-style `lang` attribute value, using CultureInfo to convert between
 * LCIDs and culture names. Construction checks the LCID up front. Parsing goes from name to LCID,
 * and output goes from LCID back to name. Equality, hashing and the == and != operators all
 * compare only the stored LCID.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

internal struct LangAttribute : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>, IEquatable<LangAttribute>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int _lcid;

    /// <summary>
    /// The LCID is checked by converting it to a culture name. Any failure of that lookup is
    /// rethrown as ArgumentOutOfRangeException, so a stored LCID can always be turned back into a
    /// name.
    /// </summary>
    internal LangAttribute(int lcid)
    {
        try
        {
            ToName(lcid);
        }
        catch
        {
            throw new ArgumentOutOfRangeException("lcid", lcid, "Internal error - LangAttribute struct was initialized with improper LCID value");
        }

        this._lcid = lcid;
    }

    /// <summary>
    /// Builds text such as `lang = "en-US"`. The opening quote from the attributes is written on
    /// both sides of the value, so the closing quote matches it.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GetValueText());
        builder.Append(" = ");
        builder.Append((char)attributes.GetOpeningQuote());
        builder.Append(GetAttributeValue());
        builder.Append((char)attributes.GetOpeningQuote());
        return builder.ToString();
    }

    /// <summary>
    /// Writes the same text as ToCssString straight to the writer without building an intermediate
    /// string.
    /// </summary>
    public void WriteCss(IStringAttributes attributes, TextWriter textWriter)
    {
        textWriter.Write(GetValueText());
        textWriter.Write(" = ");
        textWriter.Write((char)attributes.GetOpeningQuote());
        textWriter.Write(GetAttributeValue());
        textWriter.Write((char)attributes.GetOpeningQuote());
    }

    [System.Runtime.CompilerServices.SpecialName]public string GetValueText() { return "lang"; }

    [System.Runtime.CompilerServices.SpecialName]public string GetAttributeValue()
    {
        // A struct created with `default` or the parameterless constructor has LCID 0 and never
        // passed the constructor check. It is rejected here instead.
        if (_lcid == 0) throw new InvalidOperationException("Internal error - LangAttribute struct was improperly initialized with default constructor");
        return ToName(_lcid);
    }

    /// <summary>
    /// Two values built from different names that resolve to the same LCID compare equal.
    /// </summary>
    public bool Equals(LangAttribute other)
    {
        return this._lcid == other._lcid;
    }

    public override bool Equals(object value)
    {
        if (value == null)
            return false;
        else if (value is LangAttribute)
            return Equals((LangAttribute)value);
        else
            return false;
    }

    /// <summary>
    /// Only a boxed LangAttribute can compare equal. Any other ICssValue type gives false.
    /// </summary>
    bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue other)
    {
        if (other is LangAttribute)
            return this.Equals((LangAttribute)other);
        else
            return false;
    }

    public override int GetHashCode()
    {
        return this._lcid.GetHashCode();
    }

    public static bool operator ==(LangAttribute attribute, LangAttribute other)
    {
        return attribute.Equals(other);
    }

    public static bool operator !=(LangAttribute attribute, LangAttribute other)
    {
        return !attribute.Equals(other);
    }

    public override string ToString()
    {
        return GetAttributeValue();
    }

    /// <summary>
    /// When TextDirectionAlt.bxfi returns true for the input, the result is null. Otherwise the
    /// trimmed name is resolved through CultureInfo.GetCultureInfo, which throws
    /// CultureNotFoundException for a name it does not know.
    /// </summary>
    public static LangAttribute? ParseNullable(string lang)
    {
        return (TextDirectionAlt.bxfi(lang))
            ? (LangAttribute?)null
            : new LangAttribute(ToLCID(lang.Trim()));
    }

    private static int ToLCID(string lang)
    {
        return CultureInfo.GetCultureInfo(lang).LCID;
    }

    private static string ToName(int lcid)
    {
        return CultureInfo.GetCultureInfo(lcid).Name;
    }
}
