/// <summary>
/// Fixed settings with no state: weight 4, a round line cap and a round arc style.
/// </summary>
internal sealed class RoundingSettings2 : ColorModelBase
{
    internal override double GetWeight()
    {
        return 4d;
    }

    internal override LineCap3 GetSpaceInfo()
    {
        return LineCap3.Round;
    }

    internal override ArcStyle GetArcStyle()
    {
        return ArcStyle.Round;
    }
}
