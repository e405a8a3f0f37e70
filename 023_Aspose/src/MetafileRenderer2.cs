/*
 * Draws an image record. It first resolves optional image attributes and the current image. A
 * raster image goes straight to RenderImage. A metafile instead gets a source-to-destination
 * matrix and a clip to the bounding box of the destination points before RenderMetafile is called.
 * Subclasses supply the four rendering operations, and the callback built from the record source
 * is kept for them to use.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal abstract class MetafileRenderer2
{
    protected readonly WriteCallback Callback;

    protected MetafileRenderer2(RecordSource source)
    {
        this.Callback = new WriteCallback(source.NUhiFd);
    }

    public void DrawRecord(MetaRecord record, RenderState2 state)
    {
        ImageAttributes attributes = null;
        // uint.MaxValue means no attributes, so RenderImage then receives null.
        if (record.hww() != uint.MaxValue)
        {
            state.SetImageAttributesFromResource((int)record.hww());
            attributes = state.GetImageAttributes();
        }
        DrawableImage image = state.GetHandle();
        PointF[] points = PointConverter2.d(record.hwz());
        RectangleF src = record.hwy().bUEiFd();
        // Raster images return here and skip the matrix and the clipping.
        if (image is ImageHolder)
        {
            Image bitmap = ((ImageHolder)image).d();
            this.RenderImage(bitmap, points, src, (GraphicsUnit)record.hwx(), attributes, state);
            return;
        }
        // Maps the source rectangle onto the parallelogram set by the first three destination
        // points.
        Matrix matrix = new Matrix(src, points);
        ImageFile metafile = (ImageFile)image;
        // Only an EMF whose two values read here are both below 96 gets the extra scale computed
        // from its header.
        if (metafile.kOiFd() == MetafileType.Emf && ((DrawableImage)(ActionContext)metafile).xOiFd() < 96f && ((DrawableImage)(ActionContext)metafile).xOiFv() < 96f)
        {
            ActionContext context = (ActionContext)metafile;
            HeaderInfo2 header = context.d().d();
            double ratioX = ((float)header.mmf().d() / (float)header.mmk().d());
            double ratioY = ((float)header.mmf().v() / (float)header.mmk().v());
            float frameWidth = (float)(header.v().n() / 100f * ratioX);
            float frameHeight = (float)(header.v().B() / 100f * ratioY);
            // For example, a header value of 2000 with a ratio of 1 gives a frame of 20; a context
            // value of 40 then gives a scale of 2.
            float scaleX = context.xOiFc() / frameWidth;
            float scaleY = context.xOiFt() / frameHeight;
            Matrix scaleMatrix = new Matrix();
            scaleMatrix.Scale(scaleX, scaleY);
            // Multiply prepends by default, so this scale acts on coordinates before the
            // source-to-destination mapping.
            matrix.Multiply(scaleMatrix);
            scaleMatrix.Dispose();
        }
        RectangleF bounds = this.GetBounds(points);
        // The clip is intersected before drawing, so the metafile cannot paint outside the
        // destination box.
        this.ClipRegion(bounds, matrix, CombineMode.Intersect, state);
        this.RenderMetafile(metafile, points, matrix, src, state);
    }

    /// <summary>
    /// Returns the axis-aligned box around the points, or RectangleF.Empty for an empty array; for
    /// example, (0,0), (4,1) and (2,5) give x 0, y 0, width 4, height 5.
    /// </summary>
    private RectangleF GetBounds(PointF[] points)
    {
        int count = points.Length;
        if (count == 0)
        {
            return RectangleF.Empty;
        }
        float minX = points[0].X;
        float minY = points[0].Y;
        float maxX = points[0].X;
        float maxY = points[0].Y;
        for (int i = 1; i < count; i++)
        {
            PointF pointF = points[i];
            minX = Math.Min(minX, pointF.X);
            minY = Math.Min(minY, pointF.Y);
            maxX = Math.Max(maxX, pointF.X);
            maxY = Math.Max(maxY, pointF.Y);
        }
        return new RectangleF(minX, minY, maxX - minX, maxY - minY);
    }

    public abstract void RenderRecord(DirectoryEntry entry, RenderState2 state);

    public abstract void RenderImage(Image image, PointF[] points, RectangleF src, GraphicsUnit unit, ImageAttributes attributes, RenderState2 state);

    public abstract void RenderMetafile(ImageFile metafile, PointF[] points, Matrix matrix, RectangleF src, RenderState2 state);

    public abstract void ClipRegion(RectangleF bounds, Matrix matrix, CombineMode mode, RenderState2 state);

    public delegate void WriteCallback(DirectoryEntry entry, RenderState2 state);
}
