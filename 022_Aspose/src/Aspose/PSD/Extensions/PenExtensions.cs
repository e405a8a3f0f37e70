/*
 * Builds a new GDI+ pen from a PSD pen, converting the brush with ToGdiBrush and copying width,
 * enum settings and miter limit. The dash pattern goes into a fresh array, and each custom cap is
 * rebuilt from GDI paths made with ToGdiGraphicsPath. The caller owns the returned pen.
 */
namespace Aspose.PSD.Extensions
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Extension methods of <see cref="Pen"/>
    /// </summary>
    public static class PenExtensions
    {
        /// <summary>
        /// Creates new instance of a <see cref="System.Drawing.Pen"/> class from <paramref name="pen"/>.
        /// </summary>
        /// <param name="pen">A <see cref="Pen"/> instance to create version for Gdi.</param>
        /// <returns>new <see cref="System.Drawing.Pen"/> for Gdi</returns>
        public static System.Drawing.Pen ToGdiPen(this Pen pen)
        {
            // The GDI constructor takes brush and width together, so the brush is converted before
            // any other setting is copied.
            System.Drawing.Pen result =
                new System.Drawing.Pen(pen.Brush.ToGdiBrush(), pen.Width);

            // Each enum is cast by its numeric value. These settings stay correct only while the
            // PSD enum members keep the same numbers as their System.Drawing counterparts.
            result.Alignment = (System.Drawing.Drawing2D.PenAlignment)pen.Alignment;
            result.DashCap = (System.Drawing.Drawing2D.DashCap)pen.DashCap;
            result.DashOffset = pen.DashOffset;
            result.DashStyle = (System.Drawing.Drawing2D.DashStyle)pen.DashStyle;
            result.LineJoin = (System.Drawing.Drawing2D.LineJoin)pen.LineJoin;
            result.MiterLimit = pen.MiterLimit;
            result.StartCap = (System.Drawing.Drawing2D.LineCap)pen.StartCap;
            result.EndCap = (System.Drawing.Drawing2D.LineCap)pen.EndCap;

            // A null or empty pattern is skipped, which leaves the GDI pen's own default pattern
            // in place.
            if(pen.DashPattern != null &&
                pen.DashPattern.Length > 0)
            {
                int patternLength = pen.DashPattern.Length;
                float[] dashPattern = new float[patternLength];

                // The pattern is copied element by element into a new array, so the array handed
                // to GDI is not the source pen's own.
                Array.Copy(pen.DashPattern, dashPattern, patternLength);

                result.DashPattern = dashPattern;
            }

            if(pen.CustomStartCap != null)
            {
                // The start cap is rebuilt from its fill path, stroke path, base cap and inset.
                // The using blocks dispose the temporary paths and cap when the block ends, after
                // the assignment.
                using (var fillPath = pen.CustomStartCap.FillPath.ToGdiGraphicsPath())
                using (var strokePath = pen.CustomStartCap.StrokePath.ToGdiGraphicsPath())
                using (System.Drawing.Drawing2D.CustomLineCap customLineCap = new System.Drawing.Drawing2D.CustomLineCap(
                    fillPath,
                    strokePath,
                    (System.Drawing.Drawing2D.LineCap)pen.CustomStartCap.BaseCap,
                    pen.CustomStartCap.BaseInset))
                {
                    result.CustomStartCap = customLineCap;
                }
            }

            // The end cap goes through the same steps as the start cap.
            if(pen.CustomEndCap != null)
            {
                using (var fillPath = pen.CustomEndCap.FillPath.ToGdiGraphicsPath())
                using (var strokePath = pen.CustomEndCap.StrokePath.ToGdiGraphicsPath())
                using (System.Drawing.Drawing2D.CustomLineCap customLineCap = new System.Drawing.Drawing2D.CustomLineCap(
                    fillPath,
                    strokePath,
                    (System.Drawing.Drawing2D.LineCap)pen.CustomEndCap.BaseCap,
                    pen.CustomEndCap.BaseInset))
                {
                    result.CustomEndCap = customLineCap;
                }
            }

            return result;
        }
    }
}
