// --------------------------------------------------------------------------------------------------------------------
// <summary>
//   The metafile image size converter.
// </summary>
// --------------------------------------------------------------------------------------------------------------------

using System;
using System.Drawing;
using System.Drawing.Imaging;

/// <summary>
/// The metafile image size converter.
/// </summary>
internal sealed class MetafileBoundsCalculator
{
    /// <summary>
    /// The meta file.
    /// </summary>
    private MetafileSource2 metafile;

    /// <summary>
    /// The calculated bounds.
    /// </summary>
    private BoundsResult bounds;

    /// <summary>
    /// The result size.
    /// </summary>
    private Size size;

    /// <summary>
    /// Initializes a new instance of the <see cref="MetafileBoundsCalculator"/> class.
    /// </summary>
    /// <param name="metafile">
    /// The image.
    /// </param>
    /// <param name="owner">
    /// The options.
    /// </param>
    public MetafileBoundsCalculator(MetafileSource2 metafile, ActionOwner owner)
    {
        this.metafile = metafile;
        this.size = owner.GetSize();
    }

    /// <summary>
    /// The converter.
    /// </summary>
    /// <returns>
    /// The <see cref="BoundsResult"/>.
    /// </returns>
    public BoundsResult GetBounds()
    {
        // Computed bounds are cached, but placeable-header results are rebuilt on every call.
        if (this.bounds == null)
        {
            if (this.metafile.GetPlaceableHeader() != null)
            {
                Rectangle frame = this.metafile.GetPlaceableHeader().GetBoundingBox().ToRectangle();
                // A zero-width or zero-height placeable frame is treated as absent and the records
                // are replayed instead.
                if (frame.Width == 0 || frame.Height == 0)
                {
                    this.bounds = this.Calculate();
                }
                else
                {
                    // Frame units are scaled from the file's horizontal resolution to 96 DPI; a
                    // width of 1440 at 1440 units per inch gives 96 pixels.
                    int width = (int)Math.Round(this.ToPixels(frame.Width));
                    int height = (int)Math.Round(this.ToPixels(frame.Height));

                    return new BoundsResult(frame, new Rectangle(0, 0, width, height));
                }
            }
            else
            {
                this.bounds = this.Calculate();
            }
        }

        return this.bounds;
    }

    /// <summary>
    /// The calculate.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <returns>
    /// The <see cref="float"/>.
    /// </returns>
    private float ToPixels(int value)
    {
        // The horizontal resolution also scales heights, so non-square resolutions are not kept
        // apart.
        return (value / ((DrawableImage)this.metafile).GetHorizontalResolution()) * 96.0f;
    }

    /// <summary>
    /// Calculates the bounds by playing the records.
    /// </summary>
    /// <returns>
    /// The <see cref="BoundsResult"/>.
    /// </returns>
    private BoundsResult Calculate()
    {
        // Placeable files get a device context set up for that format.
        MetafileDeviceContext context = new MetafileDeviceContext(((ImageFile)this.metafile).GetMetafileType() == MetafileType.WmfPlaceable);
        RenderResult total = new RenderResult();

        // The scratch bitmap takes its size from the owner's options and only serves as a drawing
        // target while records play.
        using (Bitmap bitmap = new Bitmap(this.size.Width, this.size.Height))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            // One slot per object declared in the header, so records can select objects by index.
            context.SetGraphicObjects(new object[this.metafile.GetHeader().GetNumberOfObjects()]);
            // Anisotropic mapping with window equal to viewport starts as an identity mapping
            // until records change either one.
            context.SetMappingMode(MappingMode.Anisotropic);
            context.SetViewport(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            context.SetWindow(context.GetViewport());

            foreach (ParentState record in ((ImageFile)this.metafile).GetMetadata())
            {
                RenderResult result = RecordHandlers.GetHandler(record.GetRecordType()).Render(record, graphics, context);

                if (result.HasBounds())
                {
                    Rectangle clipped = result.GetBounds();
                    // Each record's bounds are clipped to the current clip area before being
                    // mapped, so hidden drawing adds nothing.
                    clipped.Intersect(context.GetClipBounds());

                    if (total.HasBounds())
                    {
                        // The union is kept in device coordinates, since each record may have been
                        // drawn under a different mapping.
                        total.SetBounds(Rectangle.Union(this.ToDevice(clipped, graphics, context), total.GetBounds()));
                    }
                    else
                    {
                        total = new RenderResult(this.ToDevice(clipped, graphics, context));
                    }
                }

                // Records after the end-of-file marker are never played.
                if (record.GetRecordType() == WmfRecordType.Eof)
                {
                    break;
                }
            }

            bool hasContexts = false;
            int maxWidth = 0;
            int maxHeight = 0;
            ActionContext[] contexts = this.metafile.GetActionContexts();
            // When action contexts exist, the size reported is their largest width and height
            // instead of the drawn extent.
            if (contexts.Length != 0)
            {
                hasContexts = true;
                foreach (ActionContext item in contexts)
                {
                    maxWidth = Math.Max(maxWidth, item.GetWidth());
                    maxHeight = Math.Max(maxHeight, item.GetHeight());
                }
            }

            Rectangle window = context.GetWindow();
            // A negative window extent means a flipped axis; the origin moves to the far edge so
            // the width becomes positive. For X=100, Width=-50 this gives X=50, Width=50.
            if (window.Width < 0)
            {
                window.X += window.Width;
                window.Width = -window.Width;
            }

            if (window.Height < 0)
            {
                window.Y += window.Height;
                window.Height = -window.Height;
            }

            // With nothing drawn, the window is returned with a 2 by 2 pixel size so the result is
            // never empty.
            if (total.HasBounds())
            {
                if (hasContexts)
                {
                    return new BoundsResult(Rectangle.Round(window), new Rectangle(0, 0, maxWidth, maxHeight));
                }
                else if (!total.GetBounds().IsEmpty)
                {
                    // Drawn bounds are only passed when they cover a non-empty area.
                    return new BoundsResult(window, window, context.GetViewport(), total.GetBounds());
                }
                else
                {
                    return new BoundsResult(window, context.GetViewport());
                }
            }
            else
            {
                return new BoundsResult(Rectangle.Round(window), new Rectangle(0, 0, 2, 2));
            }
        }
    }

    /// <summary>
    /// The normalize.
    /// </summary>
    /// <param name="bounds">
    /// The region.
    /// </param>
    /// <param name="graphics">
    /// The graphics.
    /// </param>
    /// <param name="context">
    /// The device context.
    /// </param>
    /// <returns>
    /// The <see cref="Rectangle"/>.
    /// </returns>
    private Rectangle ToDevice(Rectangle bounds, Graphics graphics, MetafileDeviceContext context)
    {
        using (Region region = new Region(bounds))
        {
            // The bounds are mapped from logical to device units using the mapping state in force when
            // the record played.
            region.Transform(context.ComputeMappingTransform());

            return Rectangle.Round(region.GetBounds(graphics));
        }
    }

    /// <summary>
    /// The union.
    /// </summary>
    /// <param name="first">
    /// The first.
    /// </param>
    /// <param name="second">
    /// The second.
    /// </param>
    /// <returns>
    /// The <see cref="RectangleF"/>.
    /// </returns>
    private static RectangleF Union(RectangleF first, RectangleF second)
    {
        // An empty side is dropped so the union does not stretch toward the origin.
        if (first.IsEmpty)
        {
            return second;
        }

        if (second.IsEmpty)
        {
            return first;
        }

        float left = Math.Min(first.Left, second.Left);
        float right = Math.Max(first.Right, second.Right);
        float top = Math.Min(first.Top, second.Top);
        float bottom = Math.Max(first.Bottom, second.Bottom);

        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// The union.
    /// </summary>
    /// <param name="region">
    /// The source region.
    /// </param>
    /// <returns>
    /// The <see cref="RectangleF"/>.
    /// </returns>
    private static RectangleF Union(Region region)
    {
        RectangleF result = RectangleF.Empty;
        using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
        {
            // An identity matrix returns the scans in the region's own coordinates.
            foreach (RectangleF scan in region.GetRegionScans(matrix))
            {
                result = Union(result, scan);
            }
        }

        return result;
    }

    /// <summary>
    /// The add.
    /// </summary>
    /// <param name="rectangle">
    /// The rectangle.
    /// </param>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    /// <returns>
    /// The <see cref="RectangleF"/>.
    /// </returns>
    private static RectangleF Include(RectangleF rectangle, float x, float y)
    {
        // An all-zero rectangle counts as empty, so the first point starts a zero-size rectangle
        // there instead of being joined with the origin.
        if (rectangle.X == 0 && rectangle.Y == 0 && rectangle.Width == 0 && rectangle.Height == 0)
        {
            return new RectangleF(x, y, 0, 0);
        }

        float left = Math.Min(rectangle.Left, x);
        float right = Math.Max(rectangle.Right, x);
        float top = Math.Min(rectangle.Top, y);
        float bottom = Math.Max(rectangle.Bottom, y);

        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// The intersection.
    /// </summary>
    /// <param name="start1">
    /// The start of the first segment.
    /// </param>
    /// <param name="end1">
    /// The end of the first segment.
    /// </param>
    /// <param name="start2">
    /// The start of the second segment.
    /// </param>
    /// <param name="end2">
    /// The end of the second segment.
    /// </param>
    /// <param name="result">
    /// The result.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private static bool TryIntersect(PointF start1, PointF end1, PointF start2, PointF end2, out PointF result)
    {
        result = default;

        // parallel lines

        float a1 = end1.Y - start1.Y;
        float b1 = start1.X - end1.X;
        float c1 = a1 * start1.X + b1 * start1.Y;

        float a2 = end2.Y - start2.Y;
        float b2 = start2.X - end2.X;
        float c2 = a2 * start2.X + b2 * start2.Y;

        float determinant = (a1 * b2) - (a2 * b1);

        // A near-zero determinant means parallel or nearly parallel lines, which would blow up the
        // division below.
        if (Math.Abs(determinant) < 0.0003)
        {
            return false;
        }

        float x = ((b2 * c1) - (b1 * c2)) / determinant;
        float y = ((a1 * c2) - (a2 * c1)) / determinant;

        // intersection is in segments
        if (x >= Math.Min(start1.X, end1.X) && x <= Math.Max(start1.X, end1.X) &&
            y >= Math.Min(start1.Y, end1.Y) && y <= Math.Max(start1.Y, end1.Y) &&
            x >= Math.Min(start2.X, end2.X) && x <= Math.Max(start2.X, end2.X) &&
            y >= Math.Min(start2.Y, end2.Y) && y <= Math.Max(start2.Y, end2.Y))
        {
            result = new PointF(x, y);
            return true;
        }
        else
        {
            return false;
        }
    }
}
