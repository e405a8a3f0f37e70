/*
 * Renders bitmap objects of a CDR document. UpdateBoundsPixels derives an object's pixel rectangle
 * from its start and end points, and DrawObject later reads that rectangle back as BoundsInPixels,
 * so bounds must be computed before drawing. DrawObject looks up the bitmap by the object's Flags,
 * picks a target size, and hands a stream to the rasterization by one of two paths. Documents
 * below version 500 draw directly; later versions build a stream, apply an optional mask path
 * between bmhn and bmho, and then draw. When the parent page asks for OptimalMemoryUsage, the
 * bitmap data is released as it is drawn.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Renders bitmap objects of a CDR document.
/// </summary>
internal sealed class CdrBitmapObjectHandler : CdrObjectRenderer
{
	/// <summary>
	/// Calculates the size of the object.
	/// </summary>
	/// <param name="graphicObject">The graphic object.</param>
	/// <param name="metaData">The meta data.</param>
	internal override void UpdateBoundsPixels(SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject? graphicObject, CdrRenderContext metaData)
    {
        
		// Only CdrBezierObject instances are handled; null or any other type leaves the bounds
		// untouched.
		if (!((object)graphicObject is CdrBezierObject r))
        {
            return;
        }
		
        var leftBottom = CdrConversion.ToPointF(r.StartPoint);
        var rightTop = CdrConversion.ToPointF(r.EndPoint);
        // Width and height are end minus start. For example, start (10,20) and end (110,70) give a
        // rectangle at (10,20) of size 100x50. An end point left of or below the start gives a
        // non-positive size, which DrawObject treats as having no bounds.
        r.BoundsInPixels = new SelneNo.RectangleF(
            leftBottom.X, leftBottom.Y, rightTop.X - leftBottom.X, rightTop.Y - leftBottom.Y);
    }

    /// <summary>
    /// Draws the object.
    /// </summary>
    /// <param name="metaData">The meta data.</param>
    /// <param name="cdrObject">The CDR object.</param>
    internal override void DrawObject(CdrRenderContext metaData, CdrObject? cdrObject)
    {
        if (!((object)cdrObject is CdrBezierObject r))
        {
            return;
        }

        // Partial rendering needs both a parent page and its OptimalMemoryUsage flag. It decides
        // whether the bitmap data is consumed and dropped later.
        var partialRendering = metaData.GetParentPage() != null && metaData.GetParentPage().OptimalMemoryUsage;

        // Bitmaps are keyed by the object's Flags; with no entry, nothing is drawn.
        if (!metaData.GetDocument().Bmps.ContainsKey(r.Flags))
        {
            return;
        }

        var bmpObject = metaData.GetDocument().Bmps[r.Flags];
        if (bmpObject == null)
        {
            return;
        }

        if (partialRendering)
        {
            // The factor runs from 0 to 1. For example, GetFillFlags 51 gives (255-51)/255 = 0.8.
            bmpObject.ctbs((byte.MaxValue - metaData.GetFillFlags()) / 255f);
            metaData.GetParentPage().beke(bmpObject.Id);
        }

        if (bmpObject.Data == null)
            return;

        var boundRect = r.BoundsInPixels;
        var currentOffset = new SelneNo.PointF();
        // If either bounds dimension is zero or negative, the bitmap's own Width and Height are
        // used instead.
        var expectedSize = boundRect.Width <= 0 || boundRect.Height <= 0
            ? new SelneNo.SizeF(bmpObject.Width, bmpObject.Height)
            : new SelneNo.SizeF(boundRect.Width, boundRect.Height);

        // If the size is still empty, the image is decoded from Data only to read its pixel
        // dimensions.
        if (expectedSize.IsEmpty)
        {
            var imageStream = CdrConversion.GetStream(bmpObject.Data);
            try
            {
                using (var cdrImage = SelneNo.Image.Load(imageStream))
                    expectedSize = new SelneNo.SizeF(cdrImage.Width, cdrImage.Height);
            }
            finally
            {
                // Only a MemoryStream returned by GetStream is disposed here.
                if (imageStream is MemoryStream)
                {
                    imageStream.Dispose();
                }
            }
        }

        metaData.SetPageSize(expectedSize);

        // Only version 600 and later place the image at the bounds location; older documents keep
        // the default (0,0) offset.
        if (metaData.GetDocument().Version >= 600)
        {
            currentOffset = boundRect.Location;
        }
		
        // Versions 500 to 599 take the else branch with the offset still at (0,0).
        if (metaData.GetDocument().Version < 500)
        {
            // use bitmap object from current file
            var expectedRect = GeometryConverter2.FromDrawing(metaData.GetRasterization().bmhi().bono(GeometryConverter2.ToDrawing(new SelneNo.RectangleF(currentOffset, expectedSize))));
            metaData.GetRasterization().bpnk(expectedRect, CdrConversion.GetStream(bmpObject.Data));
        }
        else
        {
            var stream = default(Stream);
            if (partialRendering)
            {
                stream = CdrConversion.GetStream(bmpObject.Data);
                // The stream takes the place of the bitmap's Data, so the data is not kept on the
                // bitmap afterwards.
                bmpObject.Data = null;
            }
            else
            {
                // The mask is looked up by the same Flags key as the bitmap and may be absent.
                var maskBmpObject = metaData.GetDocument().BmpMasks.ContainsKey(r.Flags) ? metaData.GetDocument().BmpMasks[r.Flags] : null;
                var transparency = (byte.MaxValue - metaData.GetFillFlags()) / 255f;
                stream = CdrConversion.BuildBitmapStream(bmpObject, maskBmpObject, metaData.GetPageSettings(), metaData.GetDocument().ctcf(), transparency);
            }

            var clipPath = metaData.GetRasterization().bmhi();
            var expectedRect = new SelneNo.RectangleF(currentOffset, expectedSize);
            // The result of bmhi is passed to bmhn before drawing, and bmho is called after
            // drawing, so the mask set by bmhm applies only to this bitmap.
            metaData.GetRasterization().bmhn(clipPath);
			
            if (r.ControlPoints != null && r.ControlPoints.Length != 0)
            {
                // Control points and commands are turned into a path that is passed to bmhm; with
                // no points, the bitmap is drawn unmasked.
                var mask = CdrPathHelpers.ConvertToPath(CdrPath.BuildFromPoints(r.ControlPoints, r.Commands), true);
                metaData.GetRasterization().bmhm(mask);
            }

            metaData.GetRasterization().bpnk(expectedRect, stream);
            metaData.GetRasterization().bmho();
            
            if (partialRendering && bmpObject.Data != null)
            {
                bmpObject.Data.Dispose();
                bmpObject.Data = null;
            }
        }
    }
	
    /// <summary>
    /// Bitmaps need no finishing step, so this does nothing.
    /// </summary>
    internal override void EndDrawObject(CdrRenderContext metaData, CdrObject? cdrObject)
    {
    }
}
