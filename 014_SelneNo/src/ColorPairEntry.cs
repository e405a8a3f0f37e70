/// <summary>
/// Style value built from a value list. A single item gives the same LengthPercentValue for both
/// primary and secondary. Otherwise the first two items become primary and secondary, and any
/// further items are ignored. Instances are made only through Create.
/// </summary>
internal sealed class ColorPairEntry : StyleValueBase
{
    private readonly LengthPercentValue primary;
    private readonly LengthPercentValue secondary;

    private ColorPairEntry(ValueCodeBase value)
        : base(value)
    {
        ValueList list = value as ValueList;
        if (list.GetCount() == 1)
        {
            primary = secondary = LengthPercentValue.Create(list[0]);
            return;
        }

        primary = LengthPercentValue.Create(list[0]);
        secondary = LengthPercentValue.Create(list[1]);
    }

    internal static ColorPairEntry Create(ValueCodeBase value)
    {
        return new ColorPairEntry(value);
    }

    public LengthPercentValue GetPrimary()
    {
        return primary;
    }

    public LengthPercentValue GetSecondary()
    {
        return secondary;
    }
}
