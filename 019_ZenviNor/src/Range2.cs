/// <summary>
/// Plain value of begin, finish and stride; the two-argument constructor sets stride to 0, and no
/// order between begin and finish is checked.
/// </summary>
internal struct Range2
{
    public long begin;

    public long finish;

    public long stride;

    public Range2(long begin, long finish)
    {
        this.begin = begin;
        this.finish = finish;
        stride = 0L;
    }

    public Range2(long begin, long finish, long stride)
    {
        this.begin = begin;
        this.finish = finish;
        this.stride = stride;
    }
}
