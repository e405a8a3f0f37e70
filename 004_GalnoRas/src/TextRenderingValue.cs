/*
 * Represents one value of the text-rendering CSS property as a byte from 0 to 6, with a static
 * instance for each of its seven keywords. Revision turns that byte into the keyword text, and
 * both ToCssDefinition overloads pass that text with the property name to CssWriter.
 * TryFromKeyword parses text back into an instance, but only for the four property-specific
 * keywords. Equality and hashing depend only on the byte, so two instances with the same keyword
 * are interchangeable.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct TextRenderingValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<TextRenderingValue>
{
    public const string Name = "text-rendering";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    
    private readonly byte value;

    /// <summary>
    /// The constructor is private, so the only values that can exist are the seven instances below
    /// and the default, which all lie in the range Revision handles.
    /// </summary>
    private TextRenderingValue(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue Auto = new TextRenderingValue(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue OptimizeSpeed = new TextRenderingValue(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue OptimizeLegibility = new TextRenderingValue(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue GeometricPrecision = new TextRenderingValue(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue Inherit = new TextRenderingValue(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue Initial = new TextRenderingValue(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextRenderingValue Unset = new TextRenderingValue(6);

    [SpecialName]
    public string Version()
    {
        return Name;
    }

    [SpecialName]
    public bool IsDeprecated()
    {
        // Returns true for every instance, whatever the keyword.
        return true;
    }

    [SpecialName]
    public ValueKind Origin()
    {
        return ValueKind.Keyword;
    }

    [SpecialName]
    public bool HashKey()
    {
        // True only for Auto (0); every other keyword gives false.
        return this.value == 0;
    }

    [SpecialName]
    public bool IsStable()
    {
        // True only for 4, 5 and 6 (Inherit, Initial, Unset). For example, OptimizeLegibility (2)
        // is caught by the first check and gives false.
        if (this.value < 4)
        {
            return false;
        }

        return this.value <= 6;
    }

    [SpecialName]
    public string Revision()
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
                // Given the private constructor, this is reached only if the byte somehow lies
                // outside 0 to 6.
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
        }
    }

    public string ToCssDefinition(FormatOptions options)
    {
        // The first overload returns the declaration text. The second writes the same declaration
        // to destination instead.
        string name = Name;
        string keyword = this.Revision();
        FormatOptions options2 = options;
        return CssWriter.WriteDeclaration(name, keyword, options2);
    }

    public void ToCssDefinition(FormatOptions options, System.IO.TextWriter destination)
    {
        string name = Name;
        string keyword = this.Revision();
        FormatOptions options2 = options;
        System.IO.TextWriter destination2 = destination;
        CssWriter.WriteDeclaration(name, keyword, options2, destination2);
    }

    public bool Equals(TextRenderingValue other)
    {
        return value == other.value;
    }

    bool System.IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes other into object so that the override below decides. The result is true only when
        // other is a TextRenderingValue holding the same byte.
        return this.Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Any other type, including other IVersionedItem implementations, never compares equal.
        if (obj is TextRenderingValue)
        {
            return this.Equals((TextRenderingValue)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Hashing the byte alone keeps GetHashCode consistent with Equals.
        return value.GetHashCode();
    }

    public static bool operator ==(TextRenderingValue first, TextRenderingValue second)
    {
        return first.Equals(second);
    }

    public static bool operator !=(TextRenderingValue first, TextRenderingValue second)
    {
        return !first.Equals(second);
    }

    /// <summary>
    /// Matching ignores case, so "AUTO" yields Auto. "inherit", "initial", "unset", any unknown
    /// text and null all yield null, because string.Equals with a null argument is false.
    /// </summary>
    public static TextRenderingValue? TryFromKeyword(string name)
    {
        // |auto| keyword.
        if (string.Equals("auto", name, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue.Auto;
        }

        // |optimizeSpeed| keyword.
        if (string.Equals("optimizeSpeed", name, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue.OptimizeSpeed;
        }

        // |optimizeLegibility| keyword.
        if (string.Equals("optimizeLegibility", name, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue.OptimizeLegibility;
        }

        // |geometricPrecision| keyword.
        if (string.Equals("geometricPrecision", name, StringComparison.OrdinalIgnoreCase))
        {
            return TextRenderingValue.GeometricPrecision;
        }

        return null;
    }
}
