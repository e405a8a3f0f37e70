/// <summary>
/// Loops while lad().btiFc() holds. When lad().btiFd() is true, each pass first calls btiFv, the d
/// of jt and ekc.nld, and every pass ends with this job's own d.
/// </summary>
internal sealed class RetryingJob : pt
{
    public RetryingJob(int index, BlockBitReader reader, bt source, DecodeOptions options, ImageRegion region) : base(index, reader, source, options, region)
    {
    }

    protected override void RunLoop()
    {
        while (this.lad().btiFc())
        {
            if (this.lad().btiFd())
            {
                this.lad().btiFv();
                ((jt)this).d();
                ekc.nld();
            }
            this.d();
        }
    }
}
