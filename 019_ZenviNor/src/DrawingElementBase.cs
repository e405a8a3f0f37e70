/*
 * Abstract base for raster drawing elements that keeps the source image and pixel size given at
 * construction for subclasses, which implement Draw onto a canvas.
 */
using ZenviNor;

[StringValue]
internal abstract partial class DrawingElementBase
{
    private Size size;

    protected DrawingElementBase(ImageSource input, Size imageSize)
    {
        SetSize(imageSize);
        SetContext(input);
    }

    public abstract void Draw(Rectangle visibleBounds, RasterCanvas controller, Point axisX, Point axisY);

    protected ImageSource GetContext() => imageSource;

    private void SetContext(ImageSource value)
    {
        imageSource = value;
    }

    protected Size GetSize() => size;

    private void SetSize(Size value)
    {
        size = value;
    }
}
