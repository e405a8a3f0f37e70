/// <summary>
/// Placeholder-layout operation for which ApplyEmpty does nothing.
/// </summary>
internal sealed class PlaceholderNode3 : OperationBase2
{
    public PlaceholderNode3(OperationContext context) : base(LayoutType.Placeholder, context, 0)
    {
    }

    internal override void ApplyEmpty()
    {
    }
}
