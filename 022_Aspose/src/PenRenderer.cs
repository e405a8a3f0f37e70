/*
 * Lets subclasses draw with a GDI+ pen built from the stored Aspose.PSD.Pen. The base class calls
 * RenderCore, which converts the pen, hands it to DrawWithPen and disposes it afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Aspose.PSD;
using Aspose.PSD.Extensions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

abstract class PenRenderer : RenderSettingsBase
{
    #region methods

    #region me1
    /// <summary>
    /// Sealed, so every subclass goes through the same conversion and disposal and only supplies
    /// DrawWithPen.
    /// </summary>
    protected sealed override void RenderCore(Aspose.PSD.RasterImage a, System.Drawing.Bitmap b, System.Drawing.Graphics c)
    {
        using (System.Drawing.Pen gdiPen = pen.ToGdiPen())
        {
            DrawWithPen(a, b, c, gdiPen);
        }
    }
    #endregion

    #region me2
    /// <summary>
    /// The pen is disposed as soon as this returns, so implementations must not keep it.
    /// </summary>
    protected abstract void DrawWithPen(Aspose.PSD.RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen gdiPen);
    #endregion

    #endregion

    #region properties

    #region css1

    #region pen
    private Aspose.PSD.Pen pen = default(Aspose.PSD.Pen);

    public Aspose.PSD.Pen Pen()
    {
        return pen;
    }

    public void Pen(Aspose.PSD.Pen a)
    {
        pen = a;
    }
    #endregion
    #endregion

    #endregion
}
