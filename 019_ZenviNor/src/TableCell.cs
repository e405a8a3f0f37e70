/// <summary>
/// Combines several drawable interfaces and exposes an array of layer point sources and an
/// extrudable root.
/// </summary>
internal interface TableCell : pjm, IMeshElement, IContextFactory, IIgesDrawableSource, DrawableBase
{
    IPointSource[] GetLayers();
    IExtrudable GetRoot();
}
