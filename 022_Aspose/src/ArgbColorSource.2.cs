/*
 * Combiner whose Combine ignores both arguments and returns the ARGB value taken from the
 * constructor's color; the stored alpha byte never affects Combine.
 */
using Aspose.PSD;

internal sealed class ArgbColorSource : ICombiner
{
    private int _argb;
    private byte _alpha;

    public ArgbColorSource(Color color)
    {
        _argb = color.ToArgb();
    }

    public byte GetAlphaChannel()
    {
        return _alpha;
    }

    public void SetAlphaChannel(byte value)
    {
        _alpha = value;
    }

    public int Combine(int first, int second)
    {
        return _argb;
    }
}
