/*
 * Fill kind with code 2 that makes a solid fill of the given color, ignoring the pen and plot
 * object. Both factory overrides return a new instance, one when the source is already this kind
 * and one when the code is 2; otherwise they return false with a null result.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
internal sealed class PltFillItem : FilterKind2
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetCode()
    {
        return 2;
    }
    internal override Brush3 CreateShape(ArgbColor3 color, PenSettings pen, PltPlotObject plotObject)
    {
        return new SolidFill(color);
    }
    protected override bool __naabe522602c2358beacee2bb(FilterKind2 source, out FilterKind2 result)
    {
        result = null;
        if (!(source is PltFillItem))
        {
            return false;
        }
        result = new PltFillItem();
        return true;
    }
    protected override bool __naabe522602c2358beacee2bb(int code, double[] parameters, out FilterKind2 result)
    {
        result = null;
        if (code != GetCode())
        {
            return false;
        }
        result = new PltFillItem();
        return true;
    }
}
