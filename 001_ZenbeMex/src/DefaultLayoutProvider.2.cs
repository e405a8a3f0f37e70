/// <summary>
/// Render strategy at the default reference level whose frames are new StateStack instances.
/// </summary>
internal sealed class DefaultLayoutProvider : RenderStrategy
{
    public DefaultLayoutProvider() : base()
    {
        Level = ReferenceFlag.Default;
    }

    public override PropertyAccessor CreateFrame()
    {
        return new StateStack();
    }
}
