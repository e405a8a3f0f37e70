/*
 * Holds layout options that Load reads from a string map, with defaults for any key the map lacks,
 * and converts the stored flag values into drawing types on request. Margins are read as bounded
 * numbers, converted to ratios and kept as constant nodes. The other keys are parsed into flag
 * values only when present. The alignment, direction and orientation getters convert on each call
 * and throw when a stored flag has no mapping. The margin and layout getters return null until
 * Load has run.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ParagraphSettings
{
    public ParagraphSettings()
    {
    }

    public void Load(ItemMap<string> d)
    {
        // Each optional key is parsed only when present, so a missing key keeps the value from the
        // field initializer.
        if (d.ContainsKey(StringTable2.Lookup(-2076767830)))
        {
            this.contentType = FlagSetConverter.ParseFlagSet27(d[StringTable2.Lookup(-2076767830)]);
        }
        // Missing margins fall back to 15, 35, 90 and 90 for top, bottom, left and right.
        this.topMargin = ParagraphSettings.ReadMargin(d, StringTable2.Lookup(-2076767782), 15.0);
        this.bottomMargin = ParagraphSettings.ReadMargin(d, StringTable2.Lookup(-2076767798), 35.0);
        this.leftMargin = ParagraphSettings.ReadMargin(d, StringTable2.Lookup(-2076767751), 90.0);
        this.rightMargin = ParagraphSettings.ReadMargin(d, StringTable2.Lookup(-2076767756), 90.0);
        if (d.ContainsKey(StringTable2.Lookup(-2076767770)))
        {
            this.firstAlignment = FlagSetConverter.ParseFlagSet28(d[StringTable2.Lookup(-2076767770)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768246)))
        {
            this.secondAlignment = FlagSetConverter.ParseFlagSet28(d[StringTable2.Lookup(-2076768246)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768194)))
        {
            this.titleAlignment = FlagSetConverter.ParseFlagSet28(d[StringTable2.Lookup(-2076768194)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768224)))
        {
            this.footerAlignment = FlagSetConverter.ParseFlagSet28(d[StringTable2.Lookup(-2076768224)]);
        }
        // The column count defaults to 2 and is held between 1 and 2, using the same argument
        // order as ReadMargin; only IsSingleColumn reads it.
        this.columnCount = ValueReader.GetIntOption(d, StringTable2.Lookup(-2076768182), 2, 1, 2);
        if (d.ContainsKey(StringTable2.Lookup(-2076768136)))
        {
            this.wrapLeft = FlagSetConverter.ParseFlagSet29(d[StringTable2.Lookup(-2076768136)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768147)))
        {
            this.wrapRight = FlagSetConverter.ParseFlagSet29(d[StringTable2.Lookup(-2076768147)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768112)))
        {
            this.firstDirection = FlagSetConverter.ParseFlagSet30(d[StringTable2.Lookup(-2076768112)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768123)))
        {
            this.secondDirection = FlagSetConverter.ParseFlagSet30(d[StringTable2.Lookup(-2076768123)]);
        }
        if (d.ContainsKey(StringTable2.Lookup(-2076768088)))
        {
            this.textOrientation = FlagSetConverter.ParseFlagSet31(d[StringTable2.Lookup(-2076768088)]);
        }
        // The layout is built from the whole map, not from one key.
        this.layout = ShapeAlignment.FromAttributes(d);
    }

    private static ContextBase3 ReadMargin(ItemMap<string> d, string e, double x)
    {
        // GetDoubleOption applies the 0 to 1000 bounds given here, and ToRatio converts the number
        // before it is wrapped in a ConstantNode, so the getters return a node, not a double.
        double num = ValueReader.GetDoubleOption(d, e, x, 0.0, 1000.0);
        return new ConstantNode(ValueReader.ToRatio(num));
    }

    private static ParagraphAlignment ToParagraphAlignment(FlagSet28 d)
    {
        switch (d)
        {
            case FlagSet28.Center:
                return ParagraphAlignment.Center;
            case FlagSet28.Left:
                return ParagraphAlignment.Left;
            case FlagSet28.Right:
                return ParagraphAlignment.Right;
            // Any flag other than the three mapped values throws instead of falling back. This
            // matters for title and footer alignment, because their fields have no initializer.
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076768038));
        }
    }

    private static OpaqueBand ToBand(FlagSet30 d)
    {
        switch (d)
        {
            // Start and End map crosswise to Far and Near, so the default End of secondDirection
            // yields Near.
            case FlagSet30.Start:
                return OpaqueBand.Far;
            case FlagSet30.Center:
                return OpaqueBand.Middle;
            case FlagSet30.End:
                return OpaqueBand.Near;
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2076768007));
    }

    public ShapeAlignment GetLayout()
    {
        return this.layout;
    }

    public FlagSet27 GetContentType()
    {
        return this.contentType;
    }

    public ContextBase3 GetTopMargin()
    {
        return this.topMargin;
    }

    public ContextBase3 GetBottomMargin()
    {
        return this.bottomMargin;
    }

    public ContextBase3 GetLeftMargin()
    {
        return this.leftMargin;
    }

    public ContextBase3 GetRightMargin()
    {
        return this.rightMargin;
    }

    public ParagraphAlignment GetFirstAlignment()
    {
        return ParagraphSettings.ToParagraphAlignment(this.firstAlignment);
    }

    public ParagraphAlignment GetSecondAlignment()
    {
        return ParagraphSettings.ToParagraphAlignment(this.secondAlignment);
    }

    public ParagraphAlignment GetTitleAlignment()
    {
        return ParagraphSettings.ToParagraphAlignment(this.titleAlignment);
    }

    public ParagraphAlignment GetFooterAlignment()
    {
        return ParagraphSettings.ToParagraphAlignment(this.footerAlignment);
    }

    public bool IsSingleColumn()
    {
        return this.columnCount == 1;
    }

    public bool IsWrapLeft()
    {
        return this.wrapLeft == FlagSet29.Wrap;
    }

    public bool IsWrapRight()
    {
        return this.wrapRight == FlagSet29.Wrap;
    }

    public OpaqueBand GetFirstDirection()
    {
        return ParagraphSettings.ToBand(this.firstDirection);
    }

    public OpaqueBand GetSecondDirection()
    {
        return ParagraphSettings.ToBand(this.secondDirection);
    }

    public ShapeTextOrientation GetTextOrientation()
    {
        FlagSet31 orientation = this.textOrientation;
        // Horizontal maps to Horizontal and Vertical to Downward. The field has no initializer, so
        // without the key, its default enum value decides whether this throws.
        if (orientation != FlagSet31.Horizontal)
        {
            if (orientation != FlagSet31.Vertical)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2076767470));
            }
            return ShapeTextOrientation.Downward;
        }
        else
        {
            return ShapeTextOrientation.Horizontal;
        }
    }

    private FlagSet27 contentType = FlagSet27.Default;

    private FlagSet28 firstAlignment = FlagSet28.Center;

    private FlagSet28 secondAlignment = FlagSet28.Center;

    /// <summary>
    /// With the default of 2, IsSingleColumn returns false until the map yields 1.
    /// </summary>
    private int columnCount = 2;

    private FlagSet29 wrapLeft = FlagSet29.NoWrap;

    private FlagSet29 wrapRight = FlagSet29.NoWrap;

    /// <summary>
    /// Through ToBand, these defaults give Middle for the first direction and Near for the second.
    /// </summary>
    private FlagSet30 firstDirection = FlagSet30.Center;

    private FlagSet30 secondDirection = FlagSet30.End;

    private ShapeAlignment layout;

    private ContextBase3 topMargin;

    private ContextBase3 bottomMargin;

    private ContextBase3 leftMargin;

    private ContextBase3 rightMargin;

    private FlagSet28 titleAlignment;

    private FlagSet28 footerAlignment;

    private FlagSet31 textOrientation;
}
