/// <summary>
/// Holds a byte range, a mode, data and 1-based run offsets for one item. GetRun turns an offset
/// index into a 0-based start and a length.
/// </summary>
internal sealed class ChannelInfo3
{
    public ChannelInfo3()
    {
    }

    internal ChannelInfo3(FontStyle2 source)
    {
        this.Source = source;
    }

    public long StartOffset { get; set; }

    public long EndOffset { get; set; }

    public int Count { get; set; }

    public byte Mode { get; set; }

    public int[] Offsets { get; set; }

    public byte[] Data { get; set; }

    internal FontStyle2 Source { get; private set; }

    public void GetRun(int index, out int start, out int length)
    {
        // Zero entries are skipped, so a run extends to the next nonzero offset. With Offsets
        // {1,5,0,9} and index 1, next becomes 3, length is 4 and start is 4.
        int next = index + 1;
        while (next < this.Count && this.Offsets[next] == 0)
        {
            next++;
        }

        length = this.Offsets[next] - this.Offsets[index];
        start = this.Offsets[index] - 1;
    }
}
