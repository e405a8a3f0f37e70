/// <summary>
/// Holds one RenderFlags value behind a getter and a setter, and the constructor starts it at
/// RenderFlags.None.
/// </summary>
internal sealed class DefaultValueHolder : WhiteColoredEntity
{
    private RenderFlags currentValue;

    public DefaultValueHolder()
    {
        SetCurrentValue(RenderFlags.None);
    }

    public RenderFlags GetCurrentValue()
    {
        return currentValue;
    }

    public void SetCurrentValue(RenderFlags value)
    {
        currentValue = value;
    }
}
