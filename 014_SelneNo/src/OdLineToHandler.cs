/*
 * Handles OpenDocument line-to objects during vector rasterization by working out the end point,
 * passing the current point and that end point to the rasterizer's bpmt, then making the end point
 * current; any other object is ignored.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

#pragma warning disable
    internal sealed class OdLineToHandler : OdObjectVisitor
#pragma warning restore
    {
#pragma warning disable
        protected override void VisitObject(VectorRasterizationContext context, OdObject openDocumentObject)
#pragma warning restore
        {
            if (openDocumentObject is not OdLineTo lineTo)
            {
                return;
            }

            PointF point = lineTo.Coordinates;
            // Relative coordinates are offsets from the current point, e.g. current (10, 5) plus
            // (3, -2) gives (13, 3).
            if (!lineTo.AbsoluteCoordinates)
            {
                point.X += context.GetRasterizer().bpmj().argk().X;
                point.Y += context.GetRasterizer().bpmj().argk().Y;
            }

            // Horizontal and vertical lines keep the current Y or X, whatever the stored
            // coordinate says.
            if (lineTo.Horizontal)
            {
                point.Y = context.GetRasterizer().bpmj().argk().Y;
            }

            if (lineTo.Vertical)
            {
                point.X = context.GetRasterizer().bpmj().argk().X;
            }

            // argk is read for the start before argl overwrites it with point, so the segment runs
            // from the old current point.
            context.GetRasterizer().bpmt(context.GetRasterizer().bpmj().argk(), point);
            context.GetRasterizer().bpmj().argl(point);
        }
    }
