/// <summary>
/// Loops while bxnb reports more input. On each pass it may consume a flag and may read a data
/// header. When that header's aree is false, its aref goes to bxnd and the pass ends. Otherwise the
/// pass decodes runs.
/// </summary>
internal sealed class EntityReader3 : RunLengthDecoder3
{
    protected override void FinishRead()
    {
        while (bxnb().__na74e664237e0da88f42c076f())
        {
            if (bxnb().__n1bf6b24b43579b740be48c8b())
            {
                bxnb().__n745bec3e61661701459429f3();
                TryConsumeFlag();
            }
            if (bxnb().__n2ab53ad52612364e281a749d())
            {
                OptionalText text = RectangleCodec.ReadDataHeader(canvas);
                if (!text.aree)
                {
                    bxnd(text.aref);
                    continue;
                }
            }
            DecodeRuns();
        }
    }
}
