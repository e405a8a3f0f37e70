/// <summary>
/// Holds a CSS border shorthand value in one of two forms: one of three global keywords, or twelve
/// per-side fields giving the style, width and color for top, right, bottom and left. The three
/// static global instances come from the private byte constructor. Ordinary instances start either
/// from none/medium/empty or from three checked group values. They are then changed through the
/// per-side setters, the group setters, the style indexer or ResetSide. CssText and WriteCss pick
/// output in the same order: a global keyword first, then one combined value when all sides agree,
/// then a single side declaration when exactly one side has a style other than None, and last a
/// fallback. Equality compares every field, but the hash uses only the global code.
/// </summary>
internal sealed class Border3 : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<Border3>
{
    /// <summary>
    /// Returned by PropertyName and used as the declaration name when WriteCss writes one combined
    /// value.
    /// </summary>
    public const string Name = "border";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Border3 Inherit = new Border3(1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Border3 Initial = new Border3(2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Border3 Unset = new Border3(3);

    /// <summary>
    /// Code 0 marks an ordinary value, and codes 1, 2 and 3 mark inherit, initial and unset. It is
    /// readonly, so an instance never switches between global and ordinary after construction.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte globalValue;

    /// <summary>
    /// The four style fields decide the single-side output branches. HasXStyle tests them against
    /// None, while GetSpecifiedParts also leaves out Hidden.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderStyle3 topStyle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderStyle3 rightStyle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderStyle3 bottomStyle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BorderStyle3 leftStyle;

    /// <summary>
    /// The widths start at Medium in the public constructors and in ResetSide, and IsDefault checks
    /// that they are still Medium.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LineWidth topWidth;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LineWidth rightWidth;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LineWidth bottomWidth;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LineWidth leftWidth;

    /// <summary>
    /// The colors start as CssColorValue.Empty in the public constructors and in ResetSide.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CssColorValue topColor;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CssColorValue rightColor;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CssColorValue bottomColor;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CssColorValue leftColor;

    /// <summary>
    /// Used only for the three static global instances, so only these instances get a nonzero
    /// globalValue.
    /// </summary>
    private Border3(byte globalValue)
    {
        this.globalValue = globalValue;
    }

    /// <summary>
    /// Gives globalValue 0 and every side style None, width Medium and color Empty. ResetSide
    /// restores one side to these same values.
    /// </summary>
    public Border3()
    {
        this.globalValue = 0;
        this.topStyle = BorderStyle3.None;
        this.rightStyle = BorderStyle3.None;
        this.bottomStyle = BorderStyle3.None;
        this.leftStyle = BorderStyle3.None;
        this.topWidth = LineWidth.Medium;
        this.rightWidth = LineWidth.Medium;
        this.bottomWidth = LineWidth.Medium;
        this.leftWidth = LineWidth.Medium;
        this.topColor = CssColorValue.Empty;
        this.rightColor = CssColorValue.Empty;
        this.bottomColor = CssColorValue.Empty;
        this.leftColor = CssColorValue.Empty;
    }

    /// <summary>
    /// All three null checks run before any global check. For example, passing a null style
    /// together with a global width throws for "style". No field is assigned until every check has
    /// passed.
    /// </summary>
    public Border3(BorderStyles style, BorderWidth width, BorderColor2 color)
    {
        if (style == null)
        {
            throw new System.ArgumentNullException("style");
        }

        if (width == null)
        {
            throw new System.ArgumentNullException("width");
        }

        if (color == null)
        {
            throw new System.ArgumentNullException("color");
        }

        if (style.IsGlobal())
        {
            throw new System.ArgumentException("Specified border-style cannot be Global", "style");
        }

        if (width.IsGlobal())
        {
            throw new System.ArgumentException("Specified border-width cannot be Global", "width");
        }

        if (color.IsGlobal())
        {
            throw new System.ArgumentException("Specified border-color cannot be Global", "color");
        }

        this.globalValue = 0;
        // Each group is split into its per-side items, and each item is unwrapped to the raw value
        // stored here.
        this.topStyle = style.Top().ToStyle();
        this.rightStyle = style.Right().ToStyle();
        this.bottomStyle = style.Bottom().ToStyle();
        this.leftStyle = style.Left().ToStyle();
        this.topWidth = width.Top().GetWidth();
        this.rightWidth = width.Right().GetWidth();
        this.bottomWidth = width.Bottom().GetWidth();
        this.leftWidth = width.Left().GetWidth();
        this.topColor = color.GetTopColor().GetColorValue();
        this.rightColor = color.GetRightColor().GetColorValue();
        this.bottomColor = color.GetBottomColor().GetColorValue();
        this.leftColor = color.GetLeftColor().GetColorValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string PropertyName()
    {
        return Border3.Name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CssValueKind ValueKind()
    {
        return CssValueKind.Border;
    }

    /// <summary>
    /// True only for an ordinary instance whose four styles are None, whose four widths are Medium,
    /// and whose four colors each pass IsArgbColor.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDefault()
    {
        return this.globalValue == 0 && this.topStyle.IsNone() && this.rightStyle.IsNone() && this.bottomStyle.IsNone() && this.leftStyle.IsNone() && this.topWidth.IsMedium() && this.rightWidth.IsMedium() && this.bottomWidth.IsMedium() && this.leftWidth.IsMedium() && this.topColor.IsArgbColor() && this.rightColor.IsArgbColor() && this.bottomColor.IsArgbColor() && this.leftColor.IsArgbColor();
    }

    /// <summary>
    /// The public constructors set 0, so this is true only for Inherit, Initial and Unset.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsGlobal()
    {
        return this.globalValue >= 1 && this.globalValue <= 3;
    }

    /// <summary>
    /// Wraps the stored raw style in the top-style property type. The other per-side getters follow
    /// the same pattern for their own part.
    /// </summary>
    public TopStyleProperty GetTopStyle()
    {
        return TopStyleProperty.FromStyle(this.topStyle);
    }

    /// <summary>
    /// Rejects global values because a single side of an ordinary instance cannot hold a keyword.
    /// On success it stores only the unwrapped style. The eleven other per-side setters follow the
    /// same rule.
    /// </summary>
    public void SetTopStyle(TopStyleProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topStyle = value.ToStyle();
    }

    public RightStyleProperty GetRightStyle()
    {
        return RightStyleProperty.FromStyle(this.rightStyle);
    }

    public void SetRightStyle(RightStyleProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.rightStyle = value.ToStyle();
    }

    public BorderBottomStyle GetBottomStyle()
    {
        return BorderBottomStyle.FromStyle(this.bottomStyle);
    }

    public void SetBottomStyle(BorderBottomStyle value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.bottomStyle = value.ToStyle();
    }

    public BorderLeftStyle GetLeftStyle()
    {
        return BorderLeftStyle.FromStyle(this.leftStyle);
    }

    public void SetLeftStyle(BorderLeftStyle value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.leftStyle = value.ToStyle();
    }

    public TopWidthProperty GetTopWidth()
    {
        return TopWidthProperty.FromValue(this.topWidth);
    }

    public void SetTopWidth(TopWidthProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topWidth = value.GetWidth();
    }

    public RightWidthProperty GetRightWidth()
    {
        return RightWidthProperty.FromValue(this.rightWidth);
    }

    public void SetRightWidth(RightWidthProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.rightWidth = value.GetWidth();
    }

    public BorderBottomWidth GetBottomWidth()
    {
        return BorderBottomWidth.FromValue(this.bottomWidth);
    }

    public void SetBottomWidth(BorderBottomWidth value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.bottomWidth = value.GetWidth();
    }

    public LeftWidthProperty GetLeftWidth()
    {
        return LeftWidthProperty.FromValue(this.leftWidth);
    }

    public void SetLeftWidth(LeftWidthProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.leftWidth = value.GetWidth();
    }

    public CssBorderTopColor GetTopColor()
    {
        return CssBorderTopColor.FromValue(this.topColor);
    }

    public void SetTopColor(CssBorderTopColor value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topColor = value.GetColorValue();
    }

    public RightColorProperty GetRightColor()
    {
        return RightColorProperty.FromValue(this.rightColor);
    }

    public void SetRightColor(RightColorProperty value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.rightColor = value.GetColorValue();
    }

    /// <summary>
    /// Same pattern as the other color getters, but this one converts through
    /// BorderBottomColor.FromKeyword.
    /// </summary>
    public BorderBottomColor GetBottomColor()
    {
        return BorderBottomColor.FromKeyword(this.bottomColor);
    }

    public void SetBottomColor(BorderBottomColor value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.bottomColor = value.GetColorValue();
    }

    /// <summary>
    /// Converts through CssBorderLeftColor.FromColorKind. GetLeftBorder uses the same conversion.
    /// </summary>
    public CssBorderLeftColor GetLeftColor()
    {
        return CssBorderLeftColor.FromColorKind(this.leftColor);
    }

    public void SetLeftColor(CssBorderLeftColor value)
    {
        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.leftColor = value.GetColorValue();
    }

    /// <summary>
    /// Builds a new BorderStyles from the four current style fields on every call. CssText and
    /// WriteCss rely on this to format the style group.
    /// </summary>
    public BorderStyles Style()
    {
        return new BorderStyles(this.topStyle, this.rightStyle, this.bottomStyle, this.leftStyle);
    }

    /// <summary>
    /// Checks for null, then for a global value, and only then overwrites all four styles at once.
    /// </summary>
    public void Style(BorderStyles value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }

        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topStyle = value.Top().ToStyle();
        this.rightStyle = value.Right().ToStyle();
        this.bottomStyle = value.Bottom().ToStyle();
        this.leftStyle = value.Left().ToStyle();
    }

    /// <summary>
    /// Builds a new BorderWidth from the four width fields on every call.
    /// </summary>
    public BorderWidth Width()
    {
        return new BorderWidth(this.topWidth, this.rightWidth, this.bottomWidth, this.leftWidth);
    }

    /// <summary>
    /// Follows the same checks as the style group setter, then overwrites all four widths.
    /// </summary>
    public void Width(BorderWidth value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }

        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topWidth = value.Top().GetWidth();
        this.rightWidth = value.Right().GetWidth();
        this.bottomWidth = value.Bottom().GetWidth();
        this.leftWidth = value.Left().GetWidth();
    }

    /// <summary>
    /// Builds a new BorderColor2 from the four color fields. WriteCss calls this several times in
    /// one pass.
    /// </summary>
    public BorderColor2 Color()
    {
        return new BorderColor2(this.topColor, this.rightColor, this.bottomColor, this.leftColor);
    }

    /// <summary>
    /// Follows the same checks as the other group setters, then overwrites all four colors.
    /// </summary>
    public void Color(BorderColor2 value)
    {
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }

        if (value.IsGlobal())
        {
            throw new System.ArgumentException("Cannot set a global value", "value");
        }

        this.topColor = value.GetTopColor().GetColorValue();
        this.rightColor = value.GetRightColor().GetColorValue();
        this.bottomColor = value.GetBottomColor().GetColorValue();
        this.leftColor = value.GetLeftColor().GetColorValue();
    }

    /// <summary>
    /// Puts the four styles in an array for Validator.AllEqual. Together with HasSameWidths and
    /// HasSameColors, it decides whether one combined value can be written.
    /// </summary>
    public bool HasSameStyles()
    {
        return Validator.AllEqual(new BorderStyle3[]
        {
            this.topStyle,
            this.rightStyle,
            this.bottomStyle,
            this.leftStyle
        });
    }

    public bool HasSameWidths()
    {
        return Validator.AllEqual(new LineWidth[]
        {
            this.topWidth,
            this.rightWidth,
            this.bottomWidth,
            this.leftWidth
        });
    }

    public bool HasSameColors()
    {
        return Validator.AllEqual(new CssColorValue[]
        {
            this.topColor,
            this.rightColor,
            this.bottomColor,
            this.leftColor
        });
    }

    /// <summary>
    /// Reads or writes a side's style directly. The setter takes a raw BorderStyle3, so no global
    /// check applies to it.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("SideStyle")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public BorderStyle3 this[GalnoRas.Editor.HtmlCss.Css.DataTypes.Side side]
    {
        get
        {
            // Checks Top, Right, Bottom and Left in turn. Any other Side value throws
            // InvalidEnumArgumentException, carrying that value as an int.
            GalnoRas.Editor.HtmlCss.Css.DataTypes.Side current = side;
            if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Top)
            {
                if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Right)
                {
                    if (current == GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Bottom)
                    {
                        return this.bottomStyle;
                    }
                    if (current == GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Left)
                    {
                        return this.leftStyle;
                    }
                    throw new System.ComponentModel.InvalidEnumArgumentException("side", (int)side, typeof(GalnoRas.Editor.HtmlCss.Css.DataTypes.Side));
                }
                else
                {
                    return this.rightStyle;
                }
            }
            else
            {
                return this.topStyle;
            }
        }
        set
        {
            // A Side outside the four named members throws in the setter as well, so an unknown
            // side is never silently ignored here.
            switch (side)
            {
            case GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Top:
                this.topStyle = value;
                break;
            case GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Right:
                this.rightStyle = value;
                break;
            case GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Bottom:
                this.bottomStyle = value;
                break;
            case GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Left:
                this.leftStyle = value;
                break;
            default:
                throw new System.ComponentModel.InvalidEnumArgumentException("side", (int)side, typeof(GalnoRas.Editor.HtmlCss.Css.DataTypes.Side));
            }
        }
    }

    /// <summary>
    /// A side counts only when its style is neither None nor Hidden. For example, top Solid, right
    /// Hidden and the rest None gives only Top. Each side's flag is added at most once, so +=
    /// builds the same set that a bitwise OR would.
    /// </summary>
    public BorderSideFlags GetSpecifiedParts()
    {
        BorderSideFlags parts = BorderSideFlags.None;
        if (this.topStyle != BorderStyle3.None)
        {
            if (this.topStyle != BorderStyle3.Hidden)
            {
                parts += BorderSideFlags.Top;
            }
        }

        if (this.rightStyle != BorderStyle3.None && this.rightStyle != BorderStyle3.Hidden)
        {
            parts += BorderSideFlags.Right;
        }

        if (this.bottomStyle != BorderStyle3.None && this.bottomStyle != BorderStyle3.Hidden)
        {
            parts += BorderSideFlags.Bottom;
        }

        if (this.leftStyle != BorderStyle3.None && this.leftStyle != BorderStyle3.Hidden)
        {
            parts += BorderSideFlags.Left;
        }

        return parts;
    }

    /// <summary>
    /// True when at least one side has a style other than None or Hidden.
    /// </summary>
    public bool HasAnySpecified()
    {
        return this.GetSpecifiedParts().Count() > 0;
    }

    /// <summary>
    /// Unlike GetSpecifiedParts, a Hidden style counts as present here. These four checks drive the
    /// single-side branches in CssText and WriteCss.
    /// </summary>
    public bool HasTopStyle()
    {
        return this.topStyle != BorderStyle3.None;
    }

    public bool HasRightStyle()
    {
        return this.rightStyle != BorderStyle3.None;
    }

    public bool HasBottomStyle()
    {
        return this.bottomStyle != BorderStyle3.None;
    }

    public bool HasLeftStyle()
    {
        return this.leftStyle != BorderStyle3.None;
    }

    /// <summary>
    /// Combines the top style, width and color into one side shorthand. The color is converted the
    /// same way GetTopColor converts it.
    /// </summary>
    public BorderTop GetTopBorder()
    {
        return new BorderTop(this.GetTopStyle(), this.GetTopWidth(), CssBorderTopColor.FromValue(this.topColor));
    }

    public BorderRightProperty GetRightBorder()
    {
        return new BorderRightProperty(this.GetRightStyle(), this.GetRightWidth(), RightColorProperty.FromValue(this.rightColor));
    }

    public BorderBottom2 GetBottomBorder()
    {
        return new BorderBottom2(this.GetBottomStyle(), this.GetBottomWidth(), BorderBottomColor.FromKeyword(this.bottomColor));
    }

    public BorderLeftShorthand GetLeftBorder()
    {
        return new BorderLeftShorthand(this.GetLeftStyle(), this.GetLeftWidth(), CssBorderLeftColor.FromColorKind(this.leftColor));
    }

    /// <summary>
    /// Puts one side back to None, Medium and Empty, like the default constructor. A Side outside
    /// the four named members returns with nothing changed, whereas the indexer throws in that
    /// case.
    /// </summary>
    public void ResetSide(GalnoRas.Editor.HtmlCss.Css.DataTypes.Side side)
    {
        GalnoRas.Editor.HtmlCss.Css.DataTypes.Side current = side;
        if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Top)
        {
            if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Right)
            {
                if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Bottom)
                {
                    if (current != GalnoRas.Editor.HtmlCss.Css.DataTypes.Side.Left)
                    {
                        return;
                    }
                    this.leftStyle = BorderStyle3.None;
                    this.leftWidth = LineWidth.Medium;
                    this.leftColor = CssColorValue.Empty;
                }
                else
                {
                    this.bottomStyle = BorderStyle3.None;
                    this.bottomWidth = LineWidth.Medium;
                    this.bottomColor = CssColorValue.Empty;
                }
            }
            else
            {
                this.rightStyle = BorderStyle3.None;
                this.rightWidth = LineWidth.Medium;
                this.rightColor = CssColorValue.Empty;
            }
        }
        else
        {
            this.topStyle = BorderStyle3.None;
            this.topWidth = LineWidth.Medium;
            this.topColor = CssColorValue.Empty;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string CssText()
    {
        // A global code returns its keyword before any side field is read.
        if (this.globalValue == 1)
        {
            return "inherit";
        }
        if (this.globalValue == 2)
        {
            return "initial";
        }
        if (this.globalValue == 3)
        {
            return "unset";
        }
        // Checked first, so four sides that are all None, Medium and the same color give one
        // combined text, never a single-side one. Example: all sides thin, solid and the same
        // color gives the width, style and color texts joined by spaces.
        if (this.HasSameColors() && this.HasSameStyles() && this.HasSameWidths())
        {
            return string.Format("{0} {1} {2}", this.Width().CssText(), this.Style().CssText(), this.Color().CssText());
        }

        // Reached only when some part differs between sides. It matches when top is the only side
        // with a style other than None, and returns "border-top: " followed by that side's text.
        if (this.HasTopStyle() && !this.HasRightStyle() && !this.HasBottomStyle() && !this.HasLeftStyle())
        {
            return "border-top: " + this.GetTopBorder().CssText();
        }

        if (!this.HasTopStyle() && this.HasRightStyle() && !this.HasBottomStyle() && !this.HasLeftStyle())
        {
            return "border-right: " + this.GetRightBorder().CssText();
        }

        if (!this.HasTopStyle() && !this.HasRightStyle() && this.HasBottomStyle() && !this.HasLeftStyle())
        {
            return "border-bottom: " + this.GetBottomBorder().CssText();
        }

        if (!this.HasTopStyle() && !this.HasRightStyle() && !this.HasBottomStyle() && this.HasLeftStyle())
        {
            return "border-left: " + this.GetLeftBorder().CssText();
        }
        // Reached when two or more sides have a style, or when no side has one yet widths or
        // colors differ. For example, all styles None with a thin top and medium other widths ends
        // here.
        throw new System.InvalidOperationException("Different borders have different values; use shorthand sub-declarations instead");
    }

    /// <summary>
    /// Collects the WriteCss output into a string. The StringWriter writes into sb, and sb is read
    /// only after the writer has been disposed.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        using (System.IO.StringWriter writer = new System.IO.StringWriter(sb))
        {
            this.WriteCss(attributes, writer);
        }

        return sb.ToString();
    }

    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
    {
        // A null value means the declarations have already gone to the writer. A non-null value is
        // written as one border declaration at the end.
        string value;
        if (this.globalValue == 1)
        {
            value = "inherit";
        }
        else if (this.globalValue == 2)
        {
            value = "initial";
        }
        else if (this.globalValue == 3)
        {
            value = "unset";
        }
        else if (this.HasSameColors() && this.HasSameStyles() && this.HasSameWidths())
        {
            // Unlike CssText, this leaves out the color when HasAllColors is true. Example: thin
            // solid sides give "thin solid", or "thin solid red" when the color group's text is
            // "red" and HasAllColors is false.
            value = string.Format("{0} {1}{2}", this.Width().CssText(), this.Style().CssText(), this.Color().HasAllColors() ? "" : (" " + this.Color().CssText()));
        }
        else if (this.HasTopStyle() && !this.HasRightStyle() && !this.HasBottomStyle() && !this.HasLeftStyle())
        {
            // The side shorthand writes its own declaration, so value stays null.
            this.GetTopBorder().WriteCss(attributes, writer);
            value = null;
        }
        else if (!this.HasTopStyle() && this.HasRightStyle() && !this.HasBottomStyle() && !this.HasLeftStyle())
        {
            this.GetRightBorder().WriteCss(attributes, writer);
            value = null;
        }
        else if (!this.HasTopStyle() && !this.HasRightStyle() && this.HasBottomStyle() && !this.HasLeftStyle())
        {
            this.GetBottomBorder().WriteCss(attributes, writer);
            value = null;
        }
        else if (!this.HasTopStyle() && !this.HasRightStyle() && !this.HasBottomStyle() && this.HasLeftStyle())
        {
            this.GetLeftBorder().WriteCss(attributes, writer);
            value = null;
        }
        else
        {
            // Where CssText throws, this writes separate width and style declarations instead. A
            // color declaration is added only when the colors are neither complete per
            // HasAllColors nor default.
            this.Width().WriteCss(attributes, writer);
            this.Style().WriteCss(attributes, writer);
            if (!this.Color().HasAllColors() && !this.Color().IsDefault())
            {
                this.Color().WriteCss(attributes, writer);
            }

            value = null;
        }

        // Only the global and combined branches leave value set.
        if (value != null)
        {
            HtmlSerializer.WriteCssDeclaration(Border3.Name, value, attributes, writer);
        }
    }

    /// <summary>
    /// The reference check covers the same instance and both null. After it, a null right gives
    /// false.
    /// </summary>
    private static bool AreEqual(Border3 left, Border3 right)
    {
        if (object.ReferenceEquals(left, right))
        {
            return true;
        }

        if (object.ReferenceEquals(right, null))
        {
            return false;
        }

        // Compares globalValue and the twelve side fields. Both null gives true through the
        // reference check, and exactly one null gives false.
        return !object.ReferenceEquals(left, null) && left.globalValue == right.globalValue && left.topStyle == right.topStyle && left.rightStyle == right.rightStyle && left.bottomStyle == right.bottomStyle && left.leftStyle == right.leftStyle && left.topWidth == right.topWidth && left.rightWidth == right.rightWidth && left.bottomWidth == right.bottomWidth && left.leftWidth == right.leftWidth && left.topColor == right.topColor && left.rightColor == right.rightColor && left.bottomColor == right.bottomColor && left.leftColor == right.leftColor;
    }

    /// <summary>
    /// Delegates to AreEqual, so every field must match, including globalValue.
    /// </summary>
    public bool Equals(Border3 other)
    {
        return Border3.AreEqual(this, other);
    }

    /// <summary>
    /// The argument's static type is IValueItem, so this binds to Equals(object). An item that is
    /// not a Border3 therefore compares as false.
    /// </summary>
    bool System.IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return this.Equals(other);
    }

    public override bool Equals(object obj)
    {
        // The as cast gives null for any other type. AreEqual then returns false, because this
        // instance is not null.
        Border3 other = obj as Border3;
        return Border3.AreEqual(this, other);
    }

    /// <summary>
    /// Uses only globalValue, so every ordinary instance hashes to 0. Equal instances always share
    /// globalValue, so the hash agrees with Equals, and mutating side fields never changes it.
    /// </summary>
    public override int GetHashCode()
    {
        return this.globalValue;
    }

    /// <summary>
    /// AreEqual handles null on either side, so comparing with null does not throw.
    /// </summary>
    public static bool operator ==(Border3 left, Border3 right)
    {
        return Border3.AreEqual(left, right);
    }

    /// <summary>
    /// Always the exact negation of ==.
    /// </summary>
    public static bool operator !=(Border3 left, Border3 right)
    {
        return !Border3.AreEqual(left, right);
    }
}
