using System;

/// <summary>
/// Creates the filter for a predictor kind.
/// </summary>
internal sealed class HandlerFactory
{
    /// <summary>
    /// Initializes a new instance of the HandlerFactory class.
    /// </summary>
    public HandlerFactory()
    {
    }

    /// <summary>
    /// Creates the filter for the given items.
    /// </summary>
    /// <param name="items">The filter parameters.</param>
    /// <param name="loader">The loader.</param>
    /// <returns>The filter.</returns>
    internal static FilterBase4 CreateHandler(NamedItemCollection items, DocumentLoader loader)
    {
        // The predictor kind is derived from the parameters. Every PNG predictor variant maps to
        // the same scanline filter.
        RenderKind kind = FilterBase4.cbrw(items, loader);
        FilterBase4 filter;
        switch (kind)
        {
            case RenderKind.None:
                // No predictor still needs a filter object, so a pass-through kind is created.
                filter = new fgg(items);
                break;
            case RenderKind.Tiff:
                // The TIFF predictor uses the delta filter and receives the loader.
                filter = new DeltaEncodingFilter(items, loader);
                break;
            case RenderKind.PngAverage:
                filter = new ScanlineUnfilter(items, loader);
                break;
            case RenderKind.PngNone:
                filter = new ScanlineUnfilter(items, loader);
                break;
            case RenderKind.PngOptimum:
                filter = new ScanlineUnfilter(items, loader);
                break;
            case RenderKind.PngPaeth:
                filter = new ScanlineUnfilter(items, loader);
                break;
            case RenderKind.PngSub:
                filter = new ScanlineUnfilter(items, loader);
                break;
            case RenderKind.PngUp:
                filter = new ScanlineUnfilter(items, loader);
                break;
            default:
                // An unknown kind fails here instead of being decoded with the wrong filter. The
                // kind is included in the message.
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2077086564), kind));
        }

        return filter;
    }
}
