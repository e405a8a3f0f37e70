/*
 * Holds a text-rendering CSS value as one byte. Codes 0 to 3 are the property's keywords, and 4 to
 * 6 are the global keywords initial, unset and revert. Instances come only from the static fields,
 * and the default struct equals Auto. ToCssValue supplies the keyword text that both Serialize
 * overloads pass to MarkupWriter along with the property name.
 */
using System;

internal readonly struct TextRenderingValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TextRenderingValue>
{
    private readonly byte _value;

    private TextRenderingValue(byte rawValue)
    {
        _value = rawValue;
    }

    public static readonly TextRenderingValue Auto = new TextRenderingValue(0);
    public static readonly TextRenderingValue OptimizeSpeed = new TextRenderingValue(1);
    public static readonly TextRenderingValue OptimizeLegibility = new TextRenderingValue(2);
    public static readonly TextRenderingValue GeometricPrecision = new TextRenderingValue(3);
    public static readonly TextRenderingValue Custom4 = new TextRenderingValue(4);
    public static readonly TextRenderingValue Custom5 = new TextRenderingValue(5);
    public static readonly TextRenderingValue Custom6 = new TextRenderingValue(6);

    public const string Name = "text-rendering";

    public string PropertyName => "text-rendering";
    public bool HasContent => true;
    public ValueKind2 ValueKind => ValueKind2.Custom;

    public bool IsAuto => _value == 0;
    /// <summary>
    /// True only for the three global keyword codes.
    /// </summary>
    public bool IsGlobalKeyword => _value >= 4 && _value <= 6;

    public string ToCssValue()
    {
        switch (_value)
        {
            case 0: return "auto";
            case 1: return "optimizeSpeed";
            case 2: return "optimizeLegibility";
            case 3: return "geometricPrecision";
            case 4: return "initial";
            case 5: return "unset";
            case 6: return "revert";
            // Only a byte above 6 reaches this branch.
            default: throw new InvalidOperationException($"Invalid {nameof(TextRenderingValue)} value '{_value}'.");
        }
    }

    public string Serialize(LayoutState state) => MarkupWriter.RenderTag("text-rendering", ToCssValue(), state);
    public void Serialize(LayoutState state, System.IO.TextWriter writer) => MarkupWriter.WriteTag("text-rendering", ToCssValue(), state, writer);

    public bool Equals(TextRenderingValue other) => _value == other._value;
    /// <summary>
    /// Boxing routes through Equals(object), so only another TextRenderingValue with the same byte
    /// counts as equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        return obj is TextRenderingValue other && Equals(other);
    }

    /// <summary>
    /// The hash is the byte itself, which matches Equals.
    /// </summary>
    public override int GetHashCode() => _value.GetHashCode();

    public static bool operator ==(TextRenderingValue left, TextRenderingValue right) => left.Equals(right);
    public static bool operator !=(TextRenderingValue left, TextRenderingValue right) => !left.Equals(right);

    /// <summary>
    /// Matches ignoring case, e.g. "OPTIMIZESPEED" gives OptimizeSpeed. Only the four property
    /// keywords are recognised, so "initial" and null both return null.
    /// </summary>
    public static TextRenderingValue? TryFromKeyword(string keyword)
    {
        if (string.Equals("auto", keyword, StringComparison.OrdinalIgnoreCase)) return Auto;
        if (string.Equals("optimizeSpeed", keyword, StringComparison.OrdinalIgnoreCase)) return OptimizeSpeed;
        if (string.Equals("optimizeLegibility", keyword, StringComparison.OrdinalIgnoreCase)) return OptimizeLegibility;
        if (string.Equals("geometricPrecision", keyword, StringComparison.OrdinalIgnoreCase)) return GeometricPrecision;
        return null;
    }
}
