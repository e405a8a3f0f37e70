/// <summary>
/// Before the base visit, a non-final block has half its available bits, rounded down, added to its
/// pending count; for example, 7 bits adds 3.
/// </summary>
internal sealed class SpacingAdjuster : SelfResetVisitor
{
    public override void Apply(StreamInflater a)
    {
        if (!a.IsFinalBlock())
            a.SetPendingCount(a.PendingCount() + a.BitsAvailable() / 2);
        base.Apply(a);
    }
}
