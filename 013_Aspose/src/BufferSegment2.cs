/// <summary>
/// Represents a segment of an array together with its region.
/// </summary>
internal sealed class BufferSegment2<JobType>
{
    public readonly JobType[] Items;
    public readonly BlockRegion Context;
    public readonly long Offset;
    public readonly long Length;

    /// <summary>
    /// The whole array is covered, starting at index 0.
    /// </summary>
    public BufferSegment2(JobType[] job, BlockRegion order)
    : this(job, 0, job.Length, order)
    {
    }

    public BufferSegment2(JobType[] job, long stIdx, long count, BlockRegion order)
    {
        this.Items = job;
        this.Offset = stIdx;
        this.Length = count;
        this.Context = order;
    }
}
