/// <summary>
/// Property handler for the top-left border radius that is not compound and defaults to a one-item
/// option list holding zero. Collecting walks the context chain through GetNext and appends the
/// base class's value for each link, in order.
/// </summary>
internal sealed class BorderRadiusCollector : IListItemBase2
{
    public override string GetKeyName()
    {
        return StringDecoder.DecodeString(312674339);
    }

    public override CssProperty GetCornerProperty()
    {
        return CssProperty.BorderTopLeftRadius;
    }

    public override bool IsCompound()
    {
        return false;
    }

    public override ValueBase CreateDefaultValue()
    {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.Zero });
    }

    public override ValueBase CollectValues(Context2 context, ParseContext parseContext)
    {
        OptionList values = new OptionList();
        for (; context != null; context = context.GetNext())
        {
            values.Add(base.CollectValues(context, parseContext));
        }

        return values;
    }
}
