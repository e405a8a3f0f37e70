/*
 * Base for smart filter renderers that keeps the filter given at construction; because SetFilter
 * is private, subclasses cannot replace it afterwards and only implement Render.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.SmartFilters;
using Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.Rendering;

internal abstract class SmartFilterRenderer<T> : ISmartFilterRenderer where T : SmartFilter
{
    private T _filter;

    public abstract PixelsData Render(PixelsData pixels);

    public SmartFilterRenderer(T filter)
    {
        SetFilter(filter);
    }

    public T GetFilter()
    {
        return _filter;
    }

    private void SetFilter(T filter)
    {
        _filter = filter;
    }
}
