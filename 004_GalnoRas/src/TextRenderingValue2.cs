/*
 * Represents a value of the CSS text-rendering property as a single byte code. Codes 0 to 3 are
 * the property's own keywords, parsed case-insensitively by TryFromKeyword, and codes 4 to 6 are
 * the global keywords, reachable only through the static fields. GetKeyword maps a code back to
 * its keyword text, which ToCssString and WriteCss pass with the property name to HtmlSerializer;
 * equality and hashing compare the code alone.
 */
using System;
using System.Diagnostics;

internal struct TextRenderingValue2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextRenderingValue2>
{
    public static Nullable<TextRenderingValue2> TryFromKeyword(string keyword)
    {
        // Matching ignores case, so "OPTIMIZESPEED" yields OptimizeSpeed; inherit, initial and
        // unset are not recognised here and, like any unknown word, give null.
        if (string.Equals("auto", keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue2.Auto;
        }
        if (string.Equals("optimizeSpeed", keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue2.OptimizeSpeed;
        }
        if (string.Equals("optimizeLegibility", keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue2.OptimizeLegibility;
        }
        if (string.Equals("geometricPrecision", keyword, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue2.GeometricPrecision;
        }
        else
        {
            return null;
        }

    }

    public const string Name = "text-rendering";



    /// <summary>
    /// Private so that only the seven static instances carry codes; default(TextRenderingValue2)
    /// has code 0 and therefore equals Auto.
    /// </summary>
    private TextRenderingValue2(byte value)
    {
        this.value = value;
    }



    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 Auto = new TextRenderingValue2(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 OptimizeSpeed = new TextRenderingValue2(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 OptimizeLegibility = new TextRenderingValue2(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 GeometricPrecision = new TextRenderingValue2(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 Inherit = new TextRenderingValue2(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 Initial = new TextRenderingValue2(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue2 Unset = new TextRenderingValue2(6);



    public string PropertyName()
    {
        return Name;
    }

    public bool IsValid()
    {
        return true;
    }

    public CssValueKind GetValueKind()
    {
        return CssValueKind.Keyword;
    }

    public bool IsInitial()
    {
        // Code 0 is auto, so this reports whether the value is the property's initial keyword, not
        // whether it is the global initial keyword, which is code 5.
        return this.value == 0;
    }

    public bool IsGlobalKeyword()
    {
        // Codes 4 to 6 are inherit, initial and unset.
        return this.value >= 4 && this.value <= 6;
    }

    public string GetKeyword()
    {
        switch (this.value)
        {
            case 0:
                return "auto";

            case 1:
                return "optimizeSpeed";

            case 2:
                return "optimizeLegibility";

            case 3:
                return "geometricPrecision";

            case 4:
                return "inherit";

            case 5:
                return "initial";

            case 6:
                return "unset";

            default:
                // Reached only by a code outside 0 to 6, which the private constructor and the
                // fixed instances here do not produce.
                throw new InvalidOperationException(
                    System.String.Format("Unexpected value '{0}' has occurred", this.value));
        }
    }

    public string ToCssString(IStringAttributes context)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.GetKeyword(), context);
    }

    public void WriteCss(IStringAttributes context, System.IO.TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.GetKeyword(), context, writer);
    }

    public bool Equals(TextRenderingValue2 other)
    {
        return this.value == other.value;
    }

    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        // Boxes the interface value and defers to the object overload, so any IValueItem that is
        // not this struct compares unequal.
        return this.Equals((object)other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        else if (other is TextRenderingValue2)
        {
            return this.Equals((TextRenderingValue2)other);
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        // Hashing the code alone keeps hashes consistent with Equals.
        return this.value.GetHashCode();
    }

    public static bool operator ==(TextRenderingValue2 first, TextRenderingValue2 second)
    {
        return first.Equals(second);
    }

    public static bool operator !=(TextRenderingValue2 first, TextRenderingValue2 second)
    {
        return !first.Equals(second);
    }



    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;
}
