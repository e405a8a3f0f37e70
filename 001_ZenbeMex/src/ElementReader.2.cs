/*
 * Reads drawing-related elements from a shared ReaderContext into node objects. ReadItemList
 * builds a container from the current element's attributes and hands each child to ReadElement.
 * ReadElement picks a private reader by the element's local name and skips names it does not know.
 * Each per-element reader walks the attributes with HasAttributes, sends known names to setters
 * and skips the rest. Most then call MoveToElement before a nested ElementParser2 parse. An
 * ElementReader holds only the context, so every value comes from the context's current reader and
 * parse state.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Tables;

internal sealed class ElementReader : ReaderBase
{
    private readonly ReaderContext context;

    private ElementReader(ReaderContext readerContext)
    {
        context = readerContext;
    }

    /// <summary>
    /// Attributes are read first, then children until ReadNextChild reports the end of this
    /// element. Children that ReadElement returns as null are not added, so the container holds
    /// only the kinds ReadElement recognises.
    /// </summary>
    internal static ContainerNode ReadItemList(ReaderContext readerContext, bool isRoot, bool isGroup)
    {
        ReaderBase2 reader;
        ContainerNode container;
        string attributeName;
        ChildShapeData child;
        string elementName;
        container = new ContainerNode(isRoot, isGroup);
        reader = readerContext.GetReader();
        // The name is captured before the attribute loop, where GetLocalName returns attribute
        // names, so ReadNextChild receives the element's own name.
        elementName = reader.GetLocalName();
        while (reader.HasAttributes())
        {
            attributeName = reader.GetLocalName();
            if (attributeName == StringTable2.Lookup(-2076914704))
            {
                container.SetAttribute(reader.GetValue());
            }
            else if (attributeName == StringTable2.Lookup(-2076907344))
            {
                container.SetRotation(DrawingEnumMaps.ParseShapeRotation(reader.GetValue()));
            }
            else
            {
                SkipAttribute(reader);
            }
        }
        while (reader.ReadNextChild(elementName))
        {
            child = ReadElement(readerContext);
            if (child != null)
            {
                container.AddChild(child);
            }
        }
        return container;
    }

    /// <summary>
    /// Creates a fresh ElementReader around the same context for each element and dispatches on its
    /// local name; two different names both go to ReadShadowFormat. An unknown element is skipped
    /// whole and returns null.
    /// </summary>
    internal static ChildShapeData ReadElement(ReaderContext readerContext)
    {
        ElementReader elementReader;
        string name;
        elementReader = new ElementReader(readerContext);
        name = readerContext.GetReader().GetLocalName();
        if (name == StringTable2.Lookup(-2076314644))
        {
            return elementReader.ReadWrapper();
        }
        if (name == StringTable2.Lookup(-2076786993))
        {
            return elementReader.ReadOption();
        }
        if (name == StringTable2.Lookup(-2076317647))
        {
            return elementReader.ReadShadow();
        }
        if (name == StringTable2.Lookup(-2076317663) || name == StringTable2.Lookup(-2077014539))
        {
            return elementReader.ReadShadowFormat();
        }
        if (name == StringTable2.Lookup(-2076317615))
        {
            return elementReader.ReadShadowEffect();
        }
        if (name == StringTable2.Lookup(-2076315071))
        {
            return elementReader.ReadStyledElement();
        }
        if (name == StringTable2.Lookup(-2076317630))
        {
            return elementReader.ReadShapeStyle();
        }
        if (name == StringTable2.Lookup(-2076790339))
        {
            return elementReader.ReadAmount();
        }
        SkipElement(readerContext.GetReader());
        return null;
    }

    private WrapperNode2 ReadWrapper()
    {
        WrapperNode2 wrapper = new WrapperNode2();
        // The attribute defaults to 0.0 and the int cast truncates it toward zero before
        // conversion, so 1.9 becomes 1. Visibility defaults to true when its attribute is absent.
        wrapper.SetWidth((double)UnitConverter.ConvertEmu((int)CurrentReader().GetAttributeDouble(StringTable2.Lookup(-2076907123), 0.0)));
        wrapper.SetVisible(CurrentReader().GetAttributeBool(StringTable2.Lookup(-2076315007), true));
        return wrapper;
    }

    private StyledElement ReadStyledElement()
    {
        StyledElement element = new StyledElement();
        element.SetStroke(DrawingEnumMaps.ParseListLevelAlignment(CurrentReader().GetAttribute(StringTable2.Lookup(-2076315027), string.Empty)));
        // Loops over this element's children. Each child with one of the six listed names is
        // parsed by FieldCodeParser and passed to SetPaint; other children are skipped.
        while (CurrentReader().ReadNextChild(StringTable2.Lookup(-2076315071)))
        {
            string name = CurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076322234) || name == StringTable2.Lookup(-2076322185) || name == StringTable2.Lookup(-2076322159) || name == StringTable2.Lookup(-2076322208) || name == StringTable2.Lookup(-2076322115) || name == StringTable2.Lookup(-2076322136))
            {
                element.SetPaint(FieldCodeParser.ParseNode(context));
            }
            else
            {
                SkipElement(CurrentReader());
            }
        }
        return element;
    }

    private OptionNode ReadOption()
    {
        OptionNode option = new OptionNode();
        // ClampAbsolute makes the weight non-negative and caps it, so -2,000,000 becomes
        // 1,905,000.
        option.SetWeight(ClampAbsolute(CurrentReader().GetAttributeDouble(StringTable2.Lookup(-2076907123), 0.0), 1.905E+06));
        // MoveToElement comes after the attribute read and before ElementParser2, so the nested
        // parse starts from the element.
        CurrentReader().MoveToElement();
        option.SetOwner(ElementParser2.ParseNode(CurrentReader(), CurrentState()));
        return option;
    }

    private ChildShapeData ReadShadow()
    {
        ShadowFormat2 shadow = new ShadowFormat2();
        // Negative distances and offsets are made positive and capped; for example, a first
        // attribute of -1,500,000 becomes 1,270,000. The third attribute is wrapped in Angle
        // without clamping.
        while (CurrentReader().HasAttributes())
        {
            string name = CurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076317583))
            {
                shadow.SetDistance(ClampAbsolute(CurrentReader().ValueDouble(), 1270000.0));
            }
            else if (name == StringTable2.Lookup(-2076799069))
            {
                shadow.SetOffset(ClampAbsolute(CurrentReader().ValueDouble(), 2540000.0));
            }
            else if (name == StringTable2.Lookup(-2076849706))
            {
                shadow.SetBlur(new Angle(CurrentReader().ValueDouble()));
            }
            else
            {
                SkipAttribute(CurrentReader());
            }
        }
        CurrentReader().MoveToElement();
        shadow.SetFill(ElementParser2.ParseNode(CurrentReader(), CurrentState()));
        return shadow;
    }

    private ShadowFormat ReadShadowFormat()
    {
        ShadowFormat shadow = new ShadowFormat();
        while (CurrentReader().HasAttributes())
        {
            string name = CurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076317583))
            {
                shadow.SetDistance(ClampAbsolute(CurrentReader().ValueDouble(), 1270000.0));
            }
            else if (name == StringTable2.Lookup(-2076799069))
            {
                shadow.SetAngle(ClampAbsolute(CurrentReader().ValueDouble(), 2540000.0));
            }
            else if (name == StringTable2.Lookup(-2076849706))
            {
                shadow.SetOffsetX(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076789056))
            {
                // LimitScale stores a scale of 2.5 as 0, while 1.5 and negative values pass
                // through unchanged.
                shadow.SetScaleX(LimitScale(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState())));
            }
            else if (name == StringTable2.Lookup(-2076788993))
            {
                shadow.SetScaleY(LimitScale(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState())));
            }
            else if (name == StringTable2.Lookup(-2076317597))
            {
                shadow.SetOffsetY(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076909535))
            {
                shadow.SetBlurRadius(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076789021))
            {
                // Shares ParseAlignment with the unit attribute of ReadShapeStyle, so unknown text
                // falls back to TopLeft in both.
                shadow.SetAlignment(ParseAlignment(CurrentReader().GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076314481))
            {
                shadow.SetVisible(CurrentReader().ValueBool());
            }
            else
            {
                SkipAttribute(CurrentReader());
            }
        }
        CurrentReader().MoveToElement();
        ColorConverter4 color = ElementParser2.ParseNode(CurrentReader(), CurrentState());
        // A null result from the element parser is replaced with ColorConverter4.Default, so the
        // shadow always gets a colour.
        shadow.SetColor(color == null ? ColorConverter4.Default : color);
        return shadow;
    }

    private ShadowEffect ReadShadowEffect()
    {
        ShadowEffect effect = new ShadowEffect();
        while (CurrentReader().HasAttributes())
        {
            string name = CurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076799069))
            {
                // ReadShadow uses this attribute name for its offset; here it is capped at
                // 2,540,000 and stored as the blur radius.
                effect.SetBlurRadius(ClampAbsolute(CurrentReader().ValueDouble(), 2540000.0));
            }
            else if (name == StringTable2.Lookup(-2076849706))
            {
                effect.SetDistance(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076791075))
            {
                effect.SetPreset(DrawingEnumMaps.ParseCharacterSpacing(CurrentReader().GetValue()));
            }
            else
            {
                SkipAttribute(CurrentReader());
            }
        }
        CurrentReader().MoveToElement();
        effect.SetFillFormat(ElementParser2.ParseNode(CurrentReader(), CurrentState()));
        return effect;
    }

    /// <summary>
    /// Reads attributes only. Unlike the other shadow readers it makes no nested ElementParser2
    /// call, but it still moves back to the element afterwards.
    /// </summary>
    private ChildShapeData ReadShapeStyle()
    {
        ShapeStyle style = new ShapeStyle();
        while (CurrentReader().HasAttributes())
        {
            string name = CurrentReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076317583))
            {
                style.SetLeftMargin(ClampAbsolute(CurrentReader().ValueDouble(), 1270000.0));
            }
            else if (name == StringTable2.Lookup(-2076317542))
            {
                style.SetExtent(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076317548))
            {
                style.SetZoomY(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState()));
            }
            else if (name == StringTable2.Lookup(-2076849706))
            {
                style.SetOffset(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076317506))
            {
                // Values parsed by NumberFormatter2 here are stored as parsed, with no clamp and
                // no LimitScale, except the two that go through LimitScale further down.
                style.SetRightMargin(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState()));
            }
            else if (name == StringTable2.Lookup(-2076799069))
            {
                style.SetTopMargin(ClampAbsolute(CurrentReader().ValueDouble(), 1270000.0));
            }
            else if (name == StringTable2.Lookup(-2076789021))
            {
                style.SetUnit(ParseAlignment(CurrentReader().GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076789056))
            {
                style.SetWeight(LimitScale(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState())));
            }
            else if (name == StringTable2.Lookup(-2076788993))
            {
                style.SetZoomX(LimitScale(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState())));
            }
            else if (name == StringTable2.Lookup(-2076317597))
            {
                style.SetScale(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076909535))
            {
                style.SetSkew(new Angle(CurrentReader().ValueDouble()));
            }
            else if (name == StringTable2.Lookup(-2076317566))
            {
                style.SetBottomMargin(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState()));
            }
            else if (name == StringTable2.Lookup(-2076317525))
            {
                style.SetFactor(NumberFormatter2.ParseNumber(CurrentReader().GetValue(), CurrentState()));
            }
            else if (name == StringTable2.Lookup(-2076314481))
            {
                style.SetEnabled(CurrentReader().ValueBool());
            }
            else
            {
                SkipAttribute(CurrentReader());
            }
        }
        CurrentReader().MoveToElement();
        return style;
    }

    /// <summary>
    /// Returns the absolute value capped at max; with max 1,270,000, -300 gives 300 and 2,000,000
    /// gives 1,270,000.
    /// </summary>
    private static double ClampAbsolute(double value, double max)
    {
        if (value < 0.0)
        {
            value *= -1.0;
        }
        if (value > max)
        {
            value = max;
        }
        return value;
    }

    /// <summary>
    /// Only values strictly above 2 are reset to 0; exactly 2 and all negative values are returned
    /// unchanged.
    /// </summary>
    private static double LimitScale(double value)
    {
        if (value > 2.0)
        {
            value = 0.0;
        }
        return value;
    }

    private AmountRecord ReadAmount()
    {
        // The amount is 0.0 when the attribute is missing.
        AmountRecord record = new AmountRecord();
        record.Amount(CurrentReader().GetAttributeDouble(StringTable2.Lookup(-2076907123), 0.0));
        return record;
    }

    /// <summary>
    /// The single characters t, l, r and b map to edges, and longer strings are compared with table
    /// entries. Null, any other single character and any unmatched string all give TopLeft.
    /// </summary>
    private static GridPosition ParseAlignment(string value)
    {
        if (value == null)
        {
            return GridPosition.TopLeft;
        }
        if (value.Length == 1)
        {
            switch (value[0])
            {
                case 't':
                    return GridPosition.Top;
                case 'l':
                    return GridPosition.Left;
                case 'r':
                    return GridPosition.Right;
                case 'b':
                    return GridPosition.Bottom;
            }
        }
        if (value == StringTable2.Lookup(-2076802093))
        {
            return GridPosition.TopLeft;
        }
        if (value == StringTable2.Lookup(-2076874521))
        {
            return GridPosition.TopRight;
        }
        if (value == StringTable2.Lookup(-2076769999))
        {
            return GridPosition.Center;
        }
        if (value == StringTable2.Lookup(-2076802102))
        {
            return GridPosition.BottomLeft;
        }
        if (value == StringTable2.Lookup(-2076802111))
        {
            return GridPosition.BottomRight;
        }
        if (value == StringTable2.Lookup(-2076936680))
        {
            return GridPosition.Custom;
        }
        return GridPosition.TopLeft;
    }

    /// <summary>
    /// Always reads through the context, so the reader and state are the context's current ones
    /// rather than values cached when this instance was made.
    /// </summary>
    private ReaderBase2 CurrentReader()
    {
        return context.GetReader();
    }

    private ParseState3 CurrentState()
    {
        return context.GetParseState();
    }
}
