/// <summary>
/// Wraps one ImageFrame, fixed at construction and returned by GetTarget, and always reports
/// OpaqueStage.Frame as its default kind.
/// </summary>
internal sealed class ItemKindWrapper : NumberingOption
{
    public ItemKindWrapper(ImageFrame target)
    {
        this.target = target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override OpaqueStage GetDefaultKind()
    {
        return OpaqueStage.Frame;
    }

    public ImageFrame GetTarget()
    {
        return this.target;
    }

    private readonly ImageFrame target;
}
