/// <summary>
/// Wraps a style value code and classifies it. Codes accepted by IsStretchValue may set the auto or
/// inherit flag, and every other code is converted through ColorData into the measure that
/// GetResolvedValue returns.
/// </summary>
internal sealed class BackgroundResult : StyleValueBase
{
    private BackgroundResult(ValueCodeBase value)
        : base(value)
    {
        // On this branch resolvedValue stays at its default, and a code that matches neither
        // constant leaves both flags false.
        if (IsStretchValue())
        {
            if (CssValues.CssValueSet.auaq == value)
            {
                isAuto = true;
                return;
            }

            if (CssValues.CssValueSet.auar == value)
            {
                isInherit = true;
            }
        }
        else
        {
            resolvedValue = CssLength.Create((ColorData)value);
        }
    }

    internal static BackgroundResult Create(ValueCodeBase value)
    {
        return new BackgroundResult(value);
    }

    public CssMeasure GetResolvedValue()
    {
        return resolvedValue;
    }

    public bool IsAuto()
    {
        return isAuto;
    }

    public bool IsInherit()
    {
        return isInherit;
    }

    private readonly CssMeasure resolvedValue;

    private bool isAuto;

    private bool isInherit;
}
