internal sealed partial class BlockProfile
{
    public int MinSize;
    public int Granularity;
    public int MaxSize;
    public int Capacity;
    public BlockKind Kind;

    /// <summary>
    /// Ten profiles, read by position: entry 0 is an all-zero profile of kind None, entries 1 to 3
    /// are Basic, and entries 4 to 9 are Extended.
    /// </summary>
    private static readonly BlockProfile[] profiles = new BlockProfile[]
    {
        new BlockProfile(0,0,0,0,BlockKind.None),
        new BlockProfile(4,4,8,4,BlockKind.Basic),
        new BlockProfile(4,5,16,8,BlockKind.Basic),
        new BlockProfile(4,6,32,32,BlockKind.Basic),
        new BlockProfile(4,4,16,16,BlockKind.Extended),
        new BlockProfile(8,16,32,32,BlockKind.Extended),
        new BlockProfile(8,16,128,128,BlockKind.Extended),
        new BlockProfile(8,32,128,256,BlockKind.Extended),
        new BlockProfile(32,128,258,1024,BlockKind.Extended),
        new BlockProfile(32,258,258,4096,BlockKind.Extended),
    };

    /// <summary>
    /// Arguments map by position, not by field order: (4,5,16,8) gives MinSize 4, MaxSize 5,
    /// Capacity 16 and Granularity 8.
    /// </summary>
    private BlockProfile(int d,int v,int c,int t,BlockKind n)
    {
        this.MinSize=d;this.MaxSize=v;this.Capacity=c;this.Granularity=t;Kind=n;
    }

    /// <summary>
    /// Values outside 0 to 9 throw IndexOutOfRangeException.
    /// </summary>
    public static BlockProfile GetProfile(int d)
    {
        return profiles[d];
    }
}
