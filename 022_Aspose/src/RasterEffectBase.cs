/*
 * Abstract base keeping a PSD pen; subclasses implement ApplyEffect over a raster image, a GDI+
 * bitmap, its graphics and a pen.
 */
#pragma warning disable 108

internal abstract class RasterEffectBase : ObjectBase
{
    Aspose.PSD.Pen pen;

    protected abstract void ApplyEffect(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen drawPen);
}

#pragma warning restore 108
