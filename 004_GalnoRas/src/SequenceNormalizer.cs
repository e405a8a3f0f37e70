/// <summary>
/// Runs a SpacingAdjuster when at least two bits are available, then reads as many bytes as
/// FloatComparer.aswe derives from the pending count, marks the final block and hands over to the
/// base Apply.
/// </summary>
internal sealed class SequenceNormalizer : SelfResetVisitor
{
    public override void Apply(StreamInflater inflater)
    {
        if (inflater.BitsAvailable() >= 2)
        {
            new SpacingAdjuster().Apply(inflater);
        }

        for (int i = 0; i < FloatComparer.aswe((long)inflater.PendingCount(), 8); i++)
        {
            inflater.ReadByte();
        }

        inflater.SetFinalBlock(true);
        base.Apply(inflater);
    }
}
