/// <summary>
/// A command whose Run sets the owner's fill alpha to the stored duration value.
/// </summary>
internal sealed class KeyframeSegment : CommandBase
{
    public KeyframeSegment(float duration, IStrokeOptions target) : base(duration, target)
    {
    }

    public override void Run()
    {
        GetOwner().SetFillAlpha(GetDuration());
    }
}
