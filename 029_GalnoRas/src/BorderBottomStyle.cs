/*
 * Represents one border-bottom-style value packed in a single byte: codes below 10 are the
 * standard border style codes shared with BorderStyle2, and codes 10 to 12 are three extra
 * keywords. Text turns the code into its keyword, and both Serialize overloads pass that text with
 * the property name to MarkupWriter. Equality and hashing look only at the byte.
 */
using System;
using System.IO;

internal struct BorderBottomStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderBottomStyle>
{
    public const string Name = "border-bottom-style";

    /// <summary>
    /// Value code; default(BorderBottomStyle) holds 0, which IsInitial reports as the initial
    /// value.
    /// </summary>
    readonly byte data;

    BorderBottomStyle(byte data)
    {
        this.data = data;
    }

    /// <summary>
    /// Built through FromStandard, so its code is whatever BorderStyle2.None.GetCode() returns.
    /// </summary>
    public static readonly BorderBottomStyle Initial = FromStandard(BorderStyle2.None);
    public static readonly BorderBottomStyle Dotted = new BorderBottomStyle(10);
    public static readonly BorderBottomStyle Dashed = new BorderBottomStyle(11);
    public static readonly BorderBottomStyle Solid = new BorderBottomStyle(12);

    public string PropertyName => StringTable.Lookup(678574186);
    public bool HasContent => false;
    public ValueKind2 ValueKind => ValueKind2.Keyword;
    public bool IsInitial => data == 0;
    /// <summary>
    /// True only for codes 10, 11 and 12.
    /// </summary>
    public bool IsKeyword => data >= 10 && !(data > 12);

    public bool IsStandard() => data < 10;

    /// <summary>
    /// Valid only for codes below 10; the three extra keywords have no BorderStyle2 counterpart and
    /// throw instead.
    /// </summary>
    public BorderStyle2 ToStandardValue()
    {
        if (IsStandard())
        {
            return BorderStyle2.FromCode(data);
        }

        throw new InvalidOperationException(StringTable.Lookup(678578778));
    }

    public string Text
    {
        get
        {
            if (data < 10)
            {
                return BorderStyle2.FromCode(data).GetKeyword();
            }

            if (data == 10)
            {
                return StringTable.Lookup(678468093);
            }

            if (data == 11)
            {
                return StringTable.Lookup(678468047);
            }

            if (data == 12)
            {
                return StringTable.Lookup(678467897);
            }

            // Reached for codes above 12, since codes below 10 and codes 10 to 12 return earlier.
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), data));
        }
    }

    public string Serialize(LayoutState styleOptions) => MarkupWriter.RenderTag(StringTable.Lookup(678574186), Text, styleOptions);
    public void Serialize(LayoutState styleOptions, TextWriter writer) => MarkupWriter.WriteTag(StringTable.Lookup(678574186), Text, styleOptions, writer);

    public bool Equals(BorderBottomStyle other) => data == other.data;
    /// <summary>
    /// Goes through the object overload, so any ITextNode that is not a BorderBottomStyle compares
    /// unequal.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);
    public override bool Equals(object obj) => obj != null && obj is BorderBottomStyle && Equals((BorderBottomStyle)obj);
    public override int GetHashCode() => data.GetHashCode();
    public static bool operator ==(BorderBottomStyle left, BorderBottomStyle right) => left.data == right.data;
    public static bool operator !=(BorderBottomStyle left, BorderBottomStyle right) => !(left.data == right.data);
    /// <summary>
    /// Stores style.GetCode() unchanged as the byte code.
    /// </summary>
    public static BorderBottomStyle FromStandard(BorderStyle2 style) => new BorderBottomStyle(style.GetCode());
}
