/*
 * Fixes version 2 and maximum dimension 300000; Clone builds a new instance from this one.
 */
using ZenviNor;

internal sealed partial class ImageOptions2 : PsdHeader
{
    public override short GetVersion()
    {
        return 2;
    }

    public override int GetMaxDimension()
    {
        return 300000;
    }

    public override PsdHeader Clone()
    {
        return new ImageOptions2(this);
    }
}
