/*
 * Models a text-decoration value either as one of the presets Underline, Overline and LineThrough
 * (presetKind 1 to 3) or as a custom mix of line, style, color and thickness. GetCssValue returns
 * a fixed string for each preset. For a custom value it starts from the line and appends each
 * other part only when that part is not initial. Equality compares the preset kind and every part,
 * and serialization wraps the CSS text in a tag named by GetName.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

internal sealed class TextDecoration : ITextNode, IEquatable<ITextNode>, IEquatable<TextDecoration>, ITextSerializer
{
    public const string Name = "text-decoration";
    /// <summary>
    /// Default passes the same parts that the field initializers give, so its fields match those of
    /// Empty.
    /// </summary>
    public static readonly TextDecoration Default = new TextDecoration(SideFlags2.Empty, TextDecorationStyle.Style0, CssColor.CurrentColor2, RangeBound.Empty);
    public static readonly TextDecoration Empty = new TextDecoration();
    public static readonly TextDecoration Underline = new TextDecoration(1);
    public static readonly TextDecoration Overline = new TextDecoration(2);
    public static readonly TextDecoration LineThrough = new TextDecoration(3);
    /// <summary>
    /// 0 means custom; 1, 2 and 3 are the Underline, Overline and LineThrough presets.
    /// </summary>
    private readonly byte presetKind;
    private SideFlags2 line = SideFlags2.Empty;
    private TextDecorationStyle decorationStyle = TextDecorationStyle.Style0;
    private CssColor decorationColor = CssColor.CurrentColor2;
    private RangeBound thickness = RangeBound.Empty;

    public TextDecoration() => this.presetKind = 0;

    private TextDecoration(byte presetKind) => this.presetKind = presetKind;

    public TextDecoration(SideFlags2 line, TextDecorationStyle decorationStyle, CssColor decorationColor, RangeBound thickness)
    {
        this.presetKind = 0;
        this.line = line;
        this.decorationStyle = decorationStyle;
        this.decorationColor = decorationColor;
        this.thickness = thickness;
    }

    public string GetName() => StringTable.Get(678574368);

    public bool HasContent() => false;

    public ValueKind2 GetKind() => ValueKind2.TextDecoration;

    public SideFlags2 GetLine() => this.line;

    public void SetLine(SideFlags2 value) => this.line = value;

    public TextDecorationStyle GetColor() => this.decorationStyle;

    [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse", Justification = "Argument may be an invalid value from untrusted source")]
    public void SetColor(TextDecorationStyle value)
    {
        // An extended style throws ArgumentException, and the old style is kept.
        if (value.IsExtended())
            throw new ArgumentException(string.Format(StringTable.Get(678590122), (object)StringTable.Get(678575134)), StringTable.Get(678581097));
        this.decorationStyle = value;
    }

    public CssColor GetStyle() => this.decorationColor;

    public void SetStyle(CssColor value) => this.decorationColor = value;

    public RangeBound GetThickness() => this.thickness;

    public void SetThickness(RangeBound value) => this.thickness = value;

    /// <summary>
    /// The color counts as initial only when it is currentColor.
    /// </summary>
    public bool IsInitial() => this.line.IsInitial() && this.decorationStyle.IsInitial() && this.decorationColor.IsCurrentColor() && this.thickness.IsInitial();

    /// <summary>
    /// Only kinds 1 to 3 are presets; kind 0 and any other value take the custom path.
    /// </summary>
    public bool IsPreset() => this.presetKind >= (byte)1 && this.presetKind <= (byte)3;

    public void SetStyleFromSource(PackedColor value) => this.decorationColor = CssColor.FromPacked(value);

    public string GetCssValue()
    {
        if (this.IsPreset())
        {
            switch (this.presetKind)
            {
                case 1:
                    return StringTable.Get(678468093);
                case 2:
                    return StringTable.Get(678468047);
                case 3:
                    return StringTable.Get(678467897);
                default:
                    // Reached only if a kind passes IsPreset but has no case in this switch.
                    throw new InvalidOperationException(string.Format(StringTable.Get(678560055), (object)this.presetKind));
            }
        }
        else
        {
            // The initial check applies only to custom decorations, not to presets.
            if (this.IsInitial() || this.line.IsInitial())
                return StringTable.Get(678501645);
            // Reached only when the line is not initial, so the output starts with the line's CSS
            // text.
            var str = this.line.GetCssValue();
            if (!this.decorationStyle.IsInitial())
                str = str + StringTable.Get(678437205) + this.decorationStyle.GetCssValue();
            if (!this.decorationColor.IsCurrentColor())
                str = str + StringTable.Get(678437205) + this.decorationColor.ToString();
            if (!this.thickness.IsInitial())
                str = str + StringTable.Get(678437205) + this.thickness.GetCssValue();
            return str;
        }
    }

    public string Serialize(LayoutState state) => MarkupWriter.RenderTag(StringTable.Get(678574368), this.GetCssValue(), state);

    public void Serialize(LayoutState state, TextWriter writer) => MarkupWriter.WriteTag(StringTable.Get(678574368), this.GetCssValue(), state, writer);

    private static bool AreEqual(TextDecoration left, TextDecoration right)
    {
        if ((object)left == (object)right)
            return true;
        if ((object)right == null)
            return false;
        if ((object)left == null)
            return false;
        // presetKind must also match, so a preset never equals a custom value that has the same
        // parts.
        return (int)left.presetKind == (int)right.presetKind && left.decorationColor == right.decorationColor && left.line == right.line && left.decorationStyle == right.decorationStyle && left.thickness == right.thickness;
    }

    public bool Equals(TextDecoration other) => TextDecoration.AreEqual(this, other);

    bool IEquatable<ITextNode>.Equals(ITextNode other) => this.Equals(other);

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        return obj is TextDecoration other && TextDecoration.AreEqual(this, other);
    }

    public static bool operator ==(TextDecoration left, TextDecoration right) => TextDecoration.AreEqual(left, right);

    public static bool operator !=(TextDecoration left, TextDecoration right) => !TextDecoration.AreEqual(left, right);
}
