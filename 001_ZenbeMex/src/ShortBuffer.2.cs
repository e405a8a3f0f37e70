/// <summary>
/// Wraps a 64-element short array behind an indexer exposed under the name fjqe.
/// </summary>
internal sealed class ShortBuffer
{
    internal short[] Samples = new short[0x40];
    [System.Runtime.CompilerServices.IndexerName("fjqe")]
    public short this[int index]
    {
        get { return Samples[index]; }
        set { Samples[index] = value; }
    }
}
