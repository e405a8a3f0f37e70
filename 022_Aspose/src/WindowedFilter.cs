/// <summary>
/// Reader source sized from a width and height, with a buffer size of 64 unless one is given.
/// </summary>
internal sealed class WindowedFilter : ReaderSource
{
    public WindowedFilter(int width, int height) : this(width, height, 64)
    {
    }

    public WindowedFilter(int width, int height, int bufferSize)
    {
        plh(width);
        // Integer division; for example, width 10 and height 2 give (10 + 4) / 5 + 1 = 3.
        pli((width + 2 * height) / (2 * height + 1) + 1);
        plj(height);
        plk(ReaderSource.aepy(pli()));
        pll(ReaderSource.aepy(width));
        plm(2 * (pll() + System.Math.Max(8, pll())));
        pln(bufferSize);
    }
}
