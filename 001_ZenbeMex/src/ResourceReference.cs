/// <summary>
/// Holds one EvalResult, either passed in directly or taken from the property bag entry under a
/// string-table key; when that entry is missing, the result stays null.
/// </summary>
internal sealed class ResourceReference
{
    private readonly EvalResult themeInfo;

    internal ResourceReference(PropertyBag5 chartBehavior)
    {
        PropertyItem2 dNode = chartBehavior[StringTable2.Lookup(-2076432183)];
        if (dNode != null)
            themeInfo = dNode.GetResult();
    }

    internal ResourceReference(EvalResult plotVisOnly)
    {
        themeInfo = plotVisOnly;
    }

    internal EvalResult GetThemeInfo()
    {
        return themeInfo;
    }
}
