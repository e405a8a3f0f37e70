/*
 * Holds a widows value in a short: positive numbers are explicit line counts, 0 and 2 both stand
 * for the initial value, and -1 to -3 are three keywords. Text renders the value, and the
 * Serialize overloads pass it to MarkupWriter under the property name. Create is the only public
 * way to store an arbitrary count.
 */
using System;
using System.IO;

internal struct Widows : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<Widows>
{
    public const string Name = "widows";

    readonly short data;

    Widows(short data)
    {
        this.data = data;
    }

    public static readonly Widows Default = new Widows(2);
    public static readonly Widows Minimal = new Widows(-1);
    public static readonly Widows Medium = new Widows(-2);
    public static readonly Widows Maximum = new Widows(-3);

    public string PropertyName => StringTable.Lookup(678581159);
    public bool HasContent => true;
    public ValueKind2 ValueKind => ValueKind2.Integer;
    /// <summary>
    /// Both 0, the default(Widows) value, and 2 count as initial, yet Equals compares the raw
    /// short, so default(Widows) != Default.
    /// </summary>
    public bool IsInitial => data == 0 || data == 2;
    /// <summary>
    /// True only for -1, -2 and -3.
    /// </summary>
    public bool IsKeyword => data < 0 && !(data < -3);

    public string Text
    {
        get
        {
            if (data == 0 || data == 2)
            {
                return 2.ToString();
            }

            if (data == -1)
            {
                // Uses the same three string-table entries as BorderBottomStyle's codes 10 to 12.
                return StringTable.Lookup(678468093);
            }

            if (data == -2)
            {
                return StringTable.Lookup(678468047);
            }

            if (data == -3)
            {
                return StringTable.Lookup(678467897);
            }

            if (data > 0)
            {
                return data.ToString();
            }

            // Reached only for negative values below -3.
            throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), data));
        }
    }

    public string Serialize(LayoutState styleOptions) => MarkupWriter.RenderTag(StringTable.Lookup(678581159), Text, styleOptions);
    public void Serialize(LayoutState styleOptions, TextWriter writer) => MarkupWriter.WriteTag(StringTable.Lookup(678581159), Text, styleOptions, writer);

    public bool Equals(Widows other) => data == other.data;
    bool IEquatable<ITextNode>.Equals(ITextNode other) => Equals((object)other);
    public override bool Equals(object obj) => obj != null && obj is Widows && Equals((Widows)obj);
    public override int GetHashCode() => data.GetHashCode();
    public static bool operator ==(Widows left, Widows right) => left.Equals(right);
    public static bool operator !=(Widows left, Widows right) => !left.Equals(right);

    public static Widows Create(short value)
    {
        // Counts below 1 are refused, so the negative keyword codes and 0 can come only from the
        // predefined fields or from default.
        if (value < 1)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678581170), value, StringTable.Lookup(678583436));
        }

        return new Widows(value);
    }
}
