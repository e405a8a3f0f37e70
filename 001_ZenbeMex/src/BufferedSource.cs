/// <summary>
/// Passes a fixed size of 256 to the CountedItem base and keeps the PolicyContext for GetSource2.
/// </summary>
internal sealed class BufferedSource : CountedItem
{
    private PolicyContext context;

    public BufferedSource(RandomSource3 random, PolicyContext context) : base(random, 256)
    {
        this.context = context;
    }

    public PolicyContext GetSource2()
    {
        return this.context;
    }
}
