/// <summary>
/// Accumulates a unit total from source sizes and explicit counts, reporting each source length
/// and, under the WithCheckDiskSpace config, each added count to PerformanceCounters.
/// </summary>
internal sealed class ByteCounter
{
    private int totalBytes;
    
    public ByteCounter()
    {
        totalBytes=0;
    }
    
    public int GetTotalBytes()
    {
        return totalBytes;
    }
    public void AddFileSize(SourceInfo source)
    {
        if(source != null)
        {
            PerformanceCounters.GetInstance().AddRatio(source.Length());
            // Integer division truncates: a length of 45*1024*1024 gives 1+2=3 units, and anything
            // below 20*1024*1024 gives 1.
            var units=1+(int)(source.Length()/(20*1024*1024));
            AddBytes(units);
        }
    }
    internal void AddBytes(int count)
    {
        totalBytes+=count;
        if(RuntimeBridge.LoadConfig() == LogLevel.WithCheckDiskSpace)
            PerformanceCounters.GetInstance().AddCount(count);
    }
}
