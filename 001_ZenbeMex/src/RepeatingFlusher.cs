/// <summary>
/// Apply calls reader.ebym repeatedly, re-reading GetContext().aaoe() as the limit before each
/// call.
/// </summary>
internal sealed class RepeatingFlusher : ContextReaderBase
{
    public RepeatingFlusher(ByteReader info) : base(info)
    {
    }

    public override void Apply()
    {
        for (int i = 0; i < this.GetContext().aaoe(); i++)
        {
            this.reader.ebym();
        }
    }
}
