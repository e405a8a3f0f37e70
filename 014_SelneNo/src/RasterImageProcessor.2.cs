/*
 * Declares what every raster image processor must provide. That is: rendering into a pixel buffer
 * with area, stride, blend mode and layer; taking a state object and a source; reporting a count;
 * resetting; and getting or setting a layer.
 */
using SelneNo;

[LabelAttribute]
internal abstract class RasterImageProcessor
{
    protected RasterImageProcessor()
    {
    }

    public abstract void RenderPixels(int[] pixels, Rectangle area, int stride, BlendMode blendMode, PsdLayer layer);

    public abstract void ApplyState(WmfObjectBase state);

    public abstract void SetSource(NamedGroupRecord source);

    public abstract int GetCount();

    public abstract void Reset();

    public abstract ObservableItem GetLayer();

    public abstract void SetLayer(ObservableItem layer);
}
