using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.PSD.Extensions;

/// <summary>
/// Draws the curve points as a closed cardinal curve.
/// </summary>
internal sealed class ClosedCurveRenderer : CurveShape
{
    #region METHODS

    /// <summary>
    /// Конструктор
    /// </summary>
    public ClosedCurveRenderer()
    {
    }

    #region BaseContainerMethods

    protected override void DrawWithPen(Aspose.PSD.RasterImage rasterImage, Bitmap rasterizedImage, Graphics graphics, Pen drawingPen)
    {
        // Alternate fill has no effect when only drawing the outline; the curve closes back to the
        // first point.
        graphics.DrawClosedCurve(drawingPen, Points().ToGdiPoints(), Tension(), FillMode.Alternate);
    }
    #endregion
    #endregion
}
