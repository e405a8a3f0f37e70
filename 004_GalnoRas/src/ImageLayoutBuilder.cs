/*
 * Turns a shape's embedded metafile into a drawing node placed at the shape's location and size.
 * BuildImage first computes the size to render at and looks up a cached node for the same data and
 * size. On a miss it renders on a 1000×1000 canvas, optionally downscales and stores the result.
 * It then returns a clone wrapped in a container whose clip and transform map the cropped canvas
 * onto the shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class ImageLayoutBuilder
{
    private readonly FieldState fieldState;
    private readonly bool downscale;
    private readonly float maxDimension;
    [Index]
    private readonly IHandleProvider handleProvider;
    private readonly KeyedCache<List<CacheEntry>> cache = new KeyedCache<List<CacheEntry>>();

    public ImageLayoutBuilder(FieldState fieldState, bool downscale, float maxDimension, IHandleProvider handleProvider)
    {
        this.fieldState = fieldState;
        this.downscale = downscale;
        this.maxDimension = maxDimension;
        this.handleProvider = handleProvider;
    }

    public CloneableNode BuildImage(DrawingShape shape, TransformMatrix transform)
    {
        MetafileReader reader = new MetafileReader(shape.Data());
        Size size = GetTargetSize(shape.Size(), shape.Style(), transform, reader);
        ContentHash hash = new ContentHash(shape.Data());
        // Entries are keyed by content hash and then by exact size, so one metafile used at two
        // sizes renders twice. A null render is cached as well, so later calls return null without
        // rendering again.
        CacheEntry entry = FindEntry(hash, size);
        if (entry == null)
        {
            LayoutContext2 context = new LayoutContext2(fieldState.GetSource(), handleProvider);
            context.SetPageSize(size);
            MetafileRenderer renderer = MetafileRenderer.CreateFor(reader, context);
            SizeF canvasSize = new SizeF(1000f, 1000f);
            CloneableNode rendered = renderer.Render(canvasSize, fieldState);
            if (fieldState.GetIsHidden())
            {
                rendered = TransformStackVisitor2.Process(rendered);
            }
            ScaleDown(rendered);
            entry = new CacheEntry(size, rendered);
            AddEntry(hash, entry);
        }
        CloneableNode node = entry.GetNode();
        if (node == null)
        {
            return null;
        }
        node = (CloneableNode)node.Clone();
        CloneableNode result = new CloneableNode();
        RectangleF bounds = new RectangleF(0f, 0f, 1000f, 1000f);
        if (!RelativeBounds.IsZeroOrNull(shape.Style()))
        {
            bounds = shape.Style().ApplyToRectangleF(bounds);
        }
        // A crop that leaves no width or height returns an empty container, which also avoids
        // dividing by zero in the scale below.
        if (FloatComparer.IsZero(bounds.Width) || FloatComparer.IsZero(bounds.Height))
        {
            return result;
        }
        result.AddChild(node);
        result.SetTarget(PathBuilder.FromRectangle(bounds));
        result.SetFormat(new TransformMatrix());
        // With Prepend the last call applies first: points are shifted by -bounds, scaled, then
        // moved to the shape location. For example, full bounds and a 200×100 shape at (50,20)
        // send canvas point (1000,1000) to (250,120).
        result.Format().Translate(shape.Location().X, shape.Location().Y, MatrixOrder.Prepend);
        result.Format().Scale(shape.Size().Width / bounds.Width, shape.Size().Height / bounds.Height, MatrixOrder.Prepend);
        result.Format().Translate(-bounds.X, -bounds.Y, MatrixOrder.Prepend);
        return result;
    }

    private Size GetTargetSize(SizeF size, RelativeBounds crop, TransformMatrix transform, MetafileReader reader)
    {
        // Only a Windows metafile with a cached field state and a known transform gets a computed
        // size. Every other case uses the metafile's own size.
        if (!reader.IsWindowsMetafile())
        {
            return reader.GetSize();
        }
        if (!fieldState.GetIsCached())
        {
            return reader.GetSize();
        }
        if (transform == null)
        {
            return reader.GetSize();
        }
        float[] elements = transform.GetElements();
        float width = size.Width * Math.Abs(elements[0]);
        float height = size.Height * Math.Abs(elements[3]);
        double pixelWidth = UnitConverter5.PointsToPixelsAtDpi(width, 96d);
        double pixelHeight = UnitConverter5.PointsToPixelsAtDpi(height, 96d);
        // Dividing by the visible fraction keeps full resolution for the cropped part. Cropping
        // 0.25 from both left and right turns 200 pixels into 400.
        if (!RelativeBounds.IsZeroOrNull(crop))
        {
            pixelWidth /= 1d - crop.Left() - crop.Right();
            pixelHeight /= 1d - crop.Top() - crop.Bottom();
        }
        return new Size(FloatComparer.Round(pixelWidth), FloatComparer.Round(pixelHeight));
    }

    private CacheEntry FindEntry(ContentHash hash, Size size)
    {
        // A hash seen for the first time gets an empty list here, which AddEntry relies on because
        // it indexes the cache without a null check.
        List<CacheEntry> entries = cache[hash];
        if (entries == null)
        {
            entries = new List<CacheEntry>();
            cache[hash] = entries;
        }
        foreach (CacheEntry entry in entries)
        {
            if (entry.GetSize() == size)
            {
                return entry;
            }
        }
        return null;
    }

    private void AddEntry(ContentHash hash, CacheEntry entry)
    {
        cache[hash].Add(entry);
    }

    private void ScaleDown(CloneableNode node)
    {
        if (!downscale)
        {
            return;
        }
        if (node == null)
        {
            return;
        }
        float factor = GetScaleFactor(node);
        if (factor >= 1f)
        {
            return;
        }
        ScaleVisitor visitor = new ScaleVisitor();
        visitor.ScaleTo(node, factor);
        if (node.Format() == null)
        {
            node.SetFormat(new TransformMatrix());
        }
        // The contents shrink by factor while the transform grows by its inverse, so the drawn
        // size is unchanged. A factor of 0.5 halves the contents and scales the transform by 2.
        node.Format().Scale(1f / factor, 1f / factor, MatrixOrder.Append);
    }

    private float GetScaleFactor(CloneableNode node)
    {
        DrawingMeasurer measurer = new DrawingMeasurer();
        measurer.Measure(node);
        float sizeFactor = 1f;
        if (measurer.GetMaxDimension() >= maxDimension)
        {
            // Subtracting 1 keeps the result strictly under the limit. With maxDimension 1000 and
            // a measured 2000, the factor is 999/2000 = 0.4995.
            sizeFactor = (maxDimension - 1f) / measurer.GetMaxDimension();
        }
        float extentFactor = 1f;
        if (measurer.GetMaxExtent() >= 1296f)
        {
            extentFactor = 1296f / measurer.GetMaxExtent();
        }
        // The smaller factor wins, so both limits hold. A result of 1 or more leaves the node
        // unscaled.
        return Math.Min(sizeFactor, extentFactor);
    }

    private sealed partial class CacheEntry
    {
        private readonly Size size;
        private readonly CloneableNode node;

        public CacheEntry(Size size, CloneableNode node)
        {
            this.size = size;
            this.node = node;
        }
    }
}
