/*
 * Adapts an int pixel buffer to a renderer that takes bytes. Subclasses supply EncodePixels, and
 * FillRegion passes the encoded bytes, the rectangle and both points straight through.
 */
using ZenviNor.Brushes;

internal abstract class RasterizerWrapper : IRegionFiller
{
    private readonly IRenderOptions2 renderer;

    private readonly IValueHolder valueHolder;

    protected abstract byte[] EncodePixels(int[] buffer);

    protected RasterizerWrapper(IRenderOptions2 impl)
    {
        renderer = impl;
        valueHolder = impl as IValueHolder;
    }

    public void FillRegion(ZenviNor.Rectangle rectangle, int[] buffer, ZenviNor.Point linePoint, ZenviNor.Point tipPoint)
    {
        // If the renderer also holds a value, that value is saved first and restored when the fill
        // throws, so a failed fill leaves it unchanged. The exception is rethrown as is.
        if (valueHolder != null)
        {
            object obj = valueHolder.GetValue();
            try
            {
                renderer.FillRegion(rectangle, EncodePixels(buffer), linePoint, tipPoint);
            }
            catch
            {
                valueHolder.SetValue(obj);
                throw;
            }
        }
        else
        {
            renderer.FillRegion(rectangle, EncodePixels(buffer), linePoint, tipPoint);
        }
    }
}
