/// <summary>
/// Implements NRa1RId by calling l on the given context.
/// </summary>
internal sealed class ORa : NRa
{
    public ORa()
    {
    }

    internal override void NRa1RId(fSa context)
    {
        context.l();
    }
}
