/// <summary>
/// When run, passes GetDuration()'s value to the owner's SetFillAlpha, then makes the owner
/// visible.
/// </summary>
internal sealed class LayoutUpdater2 : CommandBase
{
    public LayoutUpdater2(float value, IStrokeOptions target)
        : base(value, target)
    {
    }

    public override void Run()
    {
        GetOwner().SetFillAlpha(GetDuration());
        GetOwner().SetVisible(true);
    }
}
