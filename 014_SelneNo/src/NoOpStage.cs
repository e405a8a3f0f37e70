/// <summary>
/// A point node that leaves the transform untouched; cloning it just makes a new one.
/// </summary>
internal sealed class NoOpStage : CdrPointNode
{
    public NoOpStage()
    {
    }

    public override void ApplyTo(Transform2D transform)
    {
    }

    public override CdrPointNode Clone()
    {
        return new NoOpStage();
    }
}
