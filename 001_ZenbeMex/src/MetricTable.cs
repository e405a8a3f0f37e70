/// <summary>
/// Holds integer metric values. `CreateDefault` sets eight of them to fixed numbers and leaves
/// `top` at zero and `isCustom` false.
/// </summary>
internal sealed class MetricTable
{
    internal int ascent;
    internal int descent;
    internal int width;
    internal int height;
    internal int leading;
    internal int trailing;
    internal int right;
    internal int bottom;
    internal int top;
    internal bool isCustom;

    public MetricTable()
    {
    }

    internal static MetricTable CreateDefault()
    {
        return new MetricTable { ascent = 59528, descent = 84188, width = 8504, height = 8504, leading = 5668, trailing = 4252, right = 4252, bottom = 4252 };
    }
}
