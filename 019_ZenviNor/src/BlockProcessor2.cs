/// <summary>
/// While the source from bxnb() reports more input, an extra three-step sequence runs when its
/// second check holds, and then runs are decoded.
/// </summary>
internal sealed class BlockProcessor2 : RunLengthDecoder3
{
    protected override void FinishRead()
    {
        while (bxnb().__na74e664237e0da88f42c076f())
        {
            if (bxnb().__n1bf6b24b43579b740be48c8b())
            {
                bxnb().__n745bec3e61661701459429f3();
                TryConsumeFlag();
                canvas.basg();
            }

            DecodeRuns();
        }
    }
}
