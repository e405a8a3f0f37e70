/*
 * Immutable max-width value keyed by a kind byte: 0 is the default, 1 is an explicit length, and 2
 * to 4 are the intrinsic keywords. The four static instances cover the non-length kinds, and
 * FromLength builds length values only for lengths with a unit. CssText turns the kind into text,
 * and both Serialize overloads pass that text with the looked-up property name to MarkupWriter.
 */
using System;
using System.IO;

internal struct MaxWidthValue : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<MaxWidthValue>
{
    public const string Name = "max-width";

    private readonly byte kind;
    private readonly CssLength2 length;

    private MaxWidthValue(byte a)
    {
        this.kind = a;
        // Non-length kinds store CssLength2.Zero, so two values of the same keyword kind compare
        // equal and hash alike.
        this.length = CssLength2.Zero;
    }

    private MaxWidthValue(CssLength2 a)
    {
        this.kind = 1;
        this.length = a;
    }

    public static readonly MaxWidthValue Default = new((byte)0);
    public static readonly MaxWidthValue MinContent = new((byte)2);
    public static readonly MaxWidthValue MaxContent = new((byte)3);
    public static readonly MaxWidthValue FitContent = new((byte)4);

    public string CssName() => StringTable.Lookup(678504260);

    public bool HasContent() => false;

    public ValueKind2 GetValueKind() => ValueKind2.MaxWidth;

    public bool IsDefault() => this.kind == 0;

    /// <summary>
    /// Kinds 2, 3 and 4 are the intrinsic values; kind 1 is the length and kind 0 the default.
    /// </summary>
    public bool IsIntrinsic() => this.kind is >= 2 and <= 4;

    public bool IsLength() => this.kind == 1;

    /// <summary>
    /// Only kind 1 carries a meaningful length; every other kind throws instead of returning the
    /// Zero placeholder.
    /// </summary>
    public CssLength2 GetLength() => this.IsLength()
            ? this.length
            : throw new InvalidOperationException(StringTable.Lookup(678578207));

    public string CssText() => this.kind switch
    {
        0 => StringTable.Lookup(678501645),
        1 => this.length.ToString(),
        2 => StringTable.Lookup(678468093),
        3 => StringTable.Lookup(678468047),
        4 => StringTable.Lookup(678467897),
        _ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), this.kind)),
    };

    public string Serialize(LayoutState a) => MarkupWriter.RenderTag(StringTable.Lookup(678504260), this.CssText(), a);

    public void Serialize(LayoutState a, TextWriter x) => MarkupWriter.WriteTag(StringTable.Lookup(678504260), this.CssText(), a, x);

    public bool Equals(MaxWidthValue a) => this.kind == a.kind && this.length == a.length;

    /// <summary>
    /// This routes through the object override, so only a boxed MaxWidthValue can compare equal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode a) => this.Equals((object)a);

    public override bool Equals(object a)
    {
        return a is null
            ? false
            : a is MaxWidthValue && this.Equals((MaxWidthValue)a);
    }

    /// <summary>
    /// With a length hash of h, kind 2 hashes to 794 ^ h, since 2 * 397 = 794.
    /// </summary>
    public override int GetHashCode() => (this.kind.GetHashCode() * 397) ^ this.length.GetHashCode();

    public static bool operator ==(MaxWidthValue a, MaxWidthValue x) => a.Equals(x);
    public static bool operator !=(MaxWidthValue a, MaxWidthValue x) => !a.Equals(x);

    /// <summary>
    /// A unitless length throws ArgumentOutOfRangeException instead of producing a value.
    /// </summary>
    public static MaxWidthValue FromLength(CssLength2 a) => a.GetUnit() != CssLength2.Unit.None
            ? new MaxWidthValue(a)
            : throw new ArgumentOutOfRangeException(StringTable.Lookup(678576181));
}
