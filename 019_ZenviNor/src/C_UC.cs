/*
 * Holds three helpers for document text. ModeSettings reads a mode and toggle state from a setting
 * string, writes them back out in ToString, and pushes them into the document body's layout engine
 * in Accept. PointEntity turns its width, height and sweep angle into a pattern-kind color.
 * TextFont2 wraps a font layout: its vertical metrics are scaled to the point size once, at
 * construction, and its width methods scale lowercase runs when the small-caps variant is set.
 */
using System;
using System.Text;

internal sealed class ModeSettings : NumericFormatBase
{
    /// <summary>
    /// IndexOf only ever stores 0 to 3 here, but SetMode accepts any int and ToString writes it as
    /// given.
    /// </summary>
    private int mode;
    private ToggleState toggleState;

    public ModeSettings()
    {
        this.mode = 0;
        this.toggleState = ToggleState.Off;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801348);
    }

    public int GetMode()
    {
        return this.mode;
    }

    public void SetMode(int value)
    {
        this.mode = value;
    }

    public ToggleState GetState()
    {
        return this.toggleState;
    }

    public void SetState(ToggleState value)
    {
        this.toggleState = value;
    }

    /// <summary>
    /// Input of two characters or fewer changes nothing, not even IsEnabled. Otherwise the first
    /// two characters are skipped and the rest is split on a delimiter read from the resource
    /// strings. int.Parse throws on a token that is not a number. The method always returns 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));

            // A value outside 0 to 3 falls back to mode 0. For example, tokens "5" and "1" give
            // mode 0 and ToggleState.On.
            switch (int.Parse(tokenizer.NextToken()))
            {
                case 0:
                    this.mode = 0;
                    break;
                case 1:
                    this.mode = 1;
                    break;
                case 2:
                    this.mode = 2;
                    break;
                case 3:
                    this.mode = 3;
                    break;
                default:
                    this.mode = 0;
                    break;
            }

            // When there is no second token the current toggle state is kept. A value of 1 means
            // On and any other number means Off.
            if (tokenizer.HasMoreTokens())
            {
                int value = int.Parse(tokenizer.NextToken());

                if (value == 1)
                    this.toggleState = ToggleState.On;
                else
                    this.toggleState = ToggleState.Off;
            }

            IsEnabled = true;
        }

        return 0;
    }

    public override void Accept(IDocumentState document)
    {
        TextLayoutEngine2 engine = document.GetBody().GetLayoutEngine();
        engine.SetMode(this.mode);
        document.GetBody().GetLayoutEngine().SetToggleState(this.toggleState);
    }

    public override string ToString()
    {
        // This is the same resource id as GetName, so the output starts with that name. With mode
        // 2 and the setting enabled, the result is the name, "2", a comma, the integer value of
        // the toggle state, and ";". When not enabled it is just the name and ";".
        StringBuilder builder = new StringBuilder(ResourceStrings2.GetString(-922801348));

        if (IsEnabled)
        {
            builder.Append(mode);
            builder.Append(',');
            builder.Append((int)toggleState);
        }

        builder.Append(';');
        return builder.ToString();
    }
}

internal sealed class PointEntity : SizedShapeBase
{
    /// <summary>
    /// This constructor leaves sweepAngle at whatever the base type gives it.
    /// </summary>
    public PointEntity(float w, float h) : base(EntityColor.Ellipse)
    {
        this.width = w;
        this.height = h;
    }

    public PointEntity(float w, float h, float s) : base(EntityColor.Ellipse)
    {
        this.width = w;
        this.height = h;
        this.sweepAngle = s;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5 GetColor()
    {
        Color5 result = new Color5();
        result.SetKind(ColorModel3.Pattern);

        // A new Color5 and a new LayoutSettings are built on each call. Rotation and skew are read
        // from Position at call time, so a later change to Position appears only in later results.
        LayoutSettings settings = new LayoutSettings(width, height, sweepAngle);
        settings.SetRotation(Position.GetRotation());
        settings.SetSkew(Position.GetSkew());
        settings.Tolerance(sweepAngle);
        settings.SetTransform(color);
        result.SetFillPattern(settings);

        return result;
    }
}

[Serializable]
internal sealed class TextFont2
{
    private TextLayout5 font;
    private float size;
    private FontStyle3 style;
    private float ascent;
    private float descent;
    private float lineSpacing;
    private FontVariant capsMode;
    /// <summary>
    /// The constructor does not set the weight, so it stays 0 until SetWeight is called.
    /// </summary>
    private short weight;
    private float smallCapsScale;

    /// <summary>
    /// A null layout throws ArgumentNullException. Ascent, descent and line spacing are scaled to
    /// fontSize here only, so a later SetSize changes size but leaves these metrics as they were.
    /// </summary>
    public TextFont2(float fontSize, FontStyle3 fontStyle, TextLayout5 layout, FontVariant variant)
    {
        if (layout == null) throw new System.ArgumentNullException(ResourceStrings2.GetString(-923575025));
        this.font = layout;
        this.size = fontSize;
        this.style = fontStyle;
        this.ascent = font.ScaleValue(font.GetAscent(), size);
        this.descent = font.ScaleValue(font.GetDescent(), size);
        this.lineSpacing = font.ScaleValue(font.GetLineGap(), size);
        this.capsMode = variant;

        if (variant == FontVariant.SmallCaps)
        {
            // The small-caps scale is lower x-spacing raised by 10 percent, divided by upper
            // x-spacing. For example, 0.5 and 0.7 give 550 / 700, about 0.786. For any other
            // variant the scale stays 0.
            float upperSpacing = SpacingCalculator.GetXSpacing(font) * 1000;
            float lowerSpacing = SpacingCalculator.GetLowerXSpacing(font) * 1000;
            lowerSpacing += lowerSpacing * 0.1f;
            smallCapsScale = lowerSpacing / upperSpacing;
        }
    }

    /// <summary>
    /// This copies font, size, style and the three metrics only. capsMode, weight and
    /// smallCapsScale keep the values of the target.
    /// </summary>
    public void CopyFrom(TextFont2 other)
    {
        font = other.font;
        size = other.size;
        style = other.style;
        ascent = other.ascent;
        descent = other.descent;
        lineSpacing = other.lineSpacing;
    }

    public TextLayout5 GetFont()
    {
        return font;
    }

    public FontStyle3 GetStyle()
    {
        return style;
    }

    public bool IsBold()
    {
        return (style & FontStyle3.Bold) != 0;
    }

    public bool IsItalic()
    {
        return (style & FontStyle3.Italic) != 0;
    }

    public FontVariant GetCapsMode()
    {
        return capsMode;
    }

    public float GetSmallCapsScale()
    {
        return smallCapsScale;
    }

    public string GetFontName()
    {
        return font.GetPrimaryName();
    }

    public float GetSize()
    {
        return size;
    }

    public void SetSize(float value)
    {
        size = value;
    }

    public float GetAscent()
    {
        return ascent;
    }

    public float GetDescent()
    {
        return descent;
    }

    /// <summary>
    /// The height covers ascent plus descent and leaves out line spacing.
    /// </summary>
    public float GetHeight()
    {
        return ascent + descent;
    }

    public int GetAscentRounded()
    {
        return UnitConverter3.ToThousandths((double)ascent);
    }

    public int GetDescentRounded()
    {
        return UnitConverter3.ToThousandths((double)descent);
    }

    public int GetRoundedHeight()
    {
        return GetAscentRounded() + GetDescentRounded();
    }

    /// <summary>
    /// Both terms are rounded through UnitConverter3 first, so the gap is a difference of rounded
    /// values. It is negative when line spacing is less than ascent plus descent.
    /// </summary>
    public int GetLineGap()
    {
        return GetLineHeightRounded() - GetRoundedHeight();
    }

    public int GetLineHeightRounded()
    {
        return UnitConverter3.ToThousandths((double)lineSpacing);
    }

    public float GetLineHeight()
    {
        return lineSpacing;
    }

    public float GetCharWidth(char ch)
    {
        // Only the small-caps variant uppercases a lowercase character and scales its width.
        // Multiplying by 1000 and dividing by 1000 leaves the value unchanged apart from float
        // rounding.
        if (capsMode == FontVariant.SmallCaps && char.IsLower(ch))
        {
            ch = char.ToUpperInvariant(ch);
            return font.MeasureChar(ch, size) * 1000f * smallCapsScale / 1000f;
        }

        return font.MeasureChar(ch, size);
    }

    public float MeasureWidth(string text)
    {
        // Every variant other than Normal, not only small caps, is measured through
        // MeasureWidthRange.
        if (capsMode != FontVariant.Normal)
        {
            return MeasureWidthRange(text, 0, text.Length);
        }

        return font.MeasureText(text, size);
    }

    public double MeasureWidthExact(string text)
    {
        return font.MeasureWidth(text, size);
    }

    public float MeasureWidthRange(string text, int start, int length)
    {
        if (capsMode == FontVariant.Normal)
        {
            return font.MeasureRange(text, start, length, size);
        }

        float width = 0f;
        // Substring throws if start and length run past the text. CamelCaseTokenizer splits the
        // text into runs. Runs that are not lowercase are measured as they are, and lowercase runs
        // are uppercased and multiplied by smallCapsScale. The total is summed in thousandths and
        // divided back at the end.
        CamelCaseTokenizer tokenizer = new CamelCaseTokenizer(text.Substring(start, length));
        while (tokenizer.MoveNext())
        {
            if (!tokenizer.Current.IsLowerCase())
            {
                width += font.MeasureText(tokenizer.Current.GetText(), size) * 1000f;
            }
            else
            {
                float w = font.MeasureText(tokenizer.Current.GetText().ToUpperInvariant(), size);
                w *= 1000f;
                w *= smallCapsScale;
                width += w;
            }
        }

        return width / 1000f;
    }

    public FloatPoint MeasureSize(string text)
    {
        return new FloatPoint(MeasureWidth(text), GetHeight());
    }

    public int GetCharWidthRounded(char ch)
    {
        return UnitConverter3.ToThousandths((double)GetCharWidth(ch));
    }

    public int MeasureWidthRounded(string text)
    {
        return UnitConverter3.ToThousandths((double)MeasureWidth(text));
    }

    public static bool IsSymbolFontName(string name)
    {
        return BinaryUtil.MatchesName(name, ResourceStrings2.GetString(-923530629));
    }

    public short GetWeight()
    {
        return weight;
    }

    public void SetWeight(short value)
    {
        weight = value;
    }
}
