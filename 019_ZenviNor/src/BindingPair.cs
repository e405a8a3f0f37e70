internal sealed partial class BindingPair : TypedWrapper
{
    private CssLength firstSlot;
    private CssLength secondSlot;

    /// <summary>
    /// Builds the pair by passing the coded value straight to the BindingPair constructor. Nothing
    /// else is set up here.
    /// </summary>
    internal static BindingPair Create(CodedValue value)
    {
        return new BindingPair(value);
    }

    public CssLength GetSecondSlot() => secondSlot;

    public CssLength GetFirstSlot() => firstSlot;
}
