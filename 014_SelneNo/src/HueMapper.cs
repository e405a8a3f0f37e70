/// <summary>
/// Maps direction keywords to angle values.
/// </summary>
internal sealed class HueMapper : ReferenceReader
{
    /// <summary>
    /// Keyword table built once by the static constructor and handed out by GetTypeTable. Each
    /// registered value is a shared instance, so ResolveHue compares parsed items to these entries
    /// by reference rather than by content.
    /// </summary>
    private static Registry<ValueBase> registry;

    /// <summary>
    /// Initializes static members of the <see cref="HueMapper"/> class.
    /// </summary>
    static HueMapper()
    {
        // Twelve keywords are registered. Nine are positions, from LeftSide to RightSide. The
        // other three, Behind, Leftwards and Rightwards, are the ones ResolveHue treats apart from
        // the positions.
        registry = new Registry<ValueBase>();
        registry.Register(StringDecoder.DecodeString(312694917), ValueCatalog.StandardProperties.LeftSide);
        registry.Register(StringDecoder.DecodeString(312694933), ValueCatalog.StandardProperties.FarLeft);
        registry.Register(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.Left);
        registry.Register(StringDecoder.DecodeString(312694948), ValueCatalog.StandardProperties.CenterLeft);
        registry.Register(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.Center);
        registry.Register(StringDecoder.DecodeString(312694962), ValueCatalog.StandardProperties.CenterRight);
        registry.Register(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.Right);
        registry.Register(StringDecoder.DecodeString(312694849), ValueCatalog.StandardProperties.FarRight);
        registry.Register(StringDecoder.DecodeString(312694865), ValueCatalog.StandardProperties.RightSide);
        registry.Register(StringDecoder.DecodeString(312700226), ValueCatalog.StandardProperties.Behind);
        registry.Register(StringDecoder.DecodeString(312694910), ValueCatalog.StandardProperties.Leftwards);
        registry.Register(StringDecoder.DecodeString(312694798), ValueCatalog.StandardProperties.Rightwards);
    }

    /// <inheritdoc/>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312701136);
    }

    /// <inheritdoc/>
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetDirection()
    {
        return CssProperty.Azimuth;
    }

    /// <inheritdoc/>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool SupportsRotation()
    {
        return true;
    }

    /// <inheritdoc/>
    public override ValueBase CreateDefault()
    {
        // The default is a one-item list holding Center, so unless the entry is hidden, ResolveHue
        // turns it into the angle 0.
        var list = new OptionList();
        list.Add(ValueCatalog.StandardProperties.Center);

        return list;
    }

    /// <inheritdoc/>
    public override Registry<ValueBase> GetTypeTable()
    {
        return registry;
    }

    /// <inheritdoc/>
    public override ValueBase CreateExpression(Context2 value, ParseContext context)
    {
        // Each token in the linked chain is parsed by the base reader and appended in order until
        // GetNext returns null. The do-while parses the first token before any check, so value
        // must not be null on entry.
        var list = new OptionList();
        do
        {
            list.Add(base.CreateExpression(value, context));
            value = value.GetNext();
        }
        while (value != null);

        return list;
    }

    /// <inheritdoc/>
    public override ValueBase ResolveHue(IDocumentContainer container, ParseContext context, string propertyName, ItemTable items, ValueBase value, int index)
    {
        // Hidden entries keep their value untouched and skip the keyword mapping.
        if (items.IsHidden(index))
        {
            return value;
        }

        // The cast assumes value is the OptionList built by CreateExpression or CreateDefault; a
        // value of any other type makes it throw.
        var list = (OptionList)value;
        var behind = false;
        var direction = (ValueBase)null;
        using (var enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;

                // Behind may appear anywhere in the list and only sets a flag, so it combines with
                // a position in either order.
                if (ReferenceEquals(ValueCatalog.StandardProperties.Behind, current))
                {
                    behind = true;
                    continue;
                }

                // An item whose code is not 23 is returned at once, ending the scan with no
                // mapping. Leftwards and Rightwards are handled the same way just below.
                if (((LineStyleBase)(object)current).GetCode2() != 23)
                {
                    return current;
                }

                if (ReferenceEquals(ValueCatalog.StandardProperties.Leftwards, current) || ReferenceEquals(ValueCatalog.StandardProperties.Rightwards, current))
                {
                    return current;
                }

                // If several positions appear, the last one seen wins.
                direction = current;
            }
        }

        // The position is mapped to an angle with unit 11. In front, positions step by 20 from
        // Center 0 toward the right (20, 40, 60) and down from 360 toward the left (340, 320,
        // 300). With Behind, each angle becomes 180 minus the front angle, modulo 360. For
        // example, Left is 320 in front and 180 - 320 = -140, that is 220, behind. LeftSide (270)
        // and RightSide (90) ignore Behind.
        if (direction != null)
        {
            if (ReferenceEquals(ValueCatalog.StandardProperties.LeftSide, direction))
            {
                return new LengthValue(270, 11);
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.FarLeft, direction))
            {
                if (behind)
                {
                    return new LengthValue(240, 11);
                }
                else
                {
                    return new LengthValue(300, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.Left, direction))
            {
                if (behind)
                {
                    return new LengthValue(220, 11);
                }
                else
                {
                    return new LengthValue(320, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.CenterLeft, direction))
            {
                if (behind)
                {
                    return new LengthValue(200, 11);
                }
                else
                {
                    return new LengthValue(340, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.Center, direction))
            {
                if (behind)
                {
                    return new LengthValue(180, 11);
                }
                else
                {
                    return new LengthValue(0, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.CenterRight, direction))
            {
                if (behind)
                {
                    return new LengthValue(160, 11);
                }
                else
                {
                    return new LengthValue(20, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.Right, direction))
            {
                if (behind)
                {
                    return new LengthValue(140, 11);
                }
                else
                {
                    return new LengthValue(40, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.FarRight, direction))
            {
                if (behind)
                {
                    return new LengthValue(120, 11);
                }
                else
                {
                    return new LengthValue(60, 11);
                }
            }
            else if (ReferenceEquals(ValueCatalog.StandardProperties.RightSide, direction))
            {
                return new LengthValue(90, 11);
            }
        }

        // Reached when the list is empty or holds only Behind. The list is then returned
        // unchanged.
        return value;
    }
}
