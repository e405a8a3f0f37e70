/*
 * Exposes three typed accessors and a Clone that returns an ILayoutContext.
 */
using System.Numerics;

internal interface ILayoutContext
{
    IWarningSink GetFrame();

    IFontMetricsSource GetBox();

    IShaper GetMetrics();

    ILayoutContext Clone();
}
