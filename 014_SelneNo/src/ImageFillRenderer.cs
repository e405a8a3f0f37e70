/*
 * Builds a brush for a CMX image fill. If the fill already carries raster images, the first one is
 * locked while the base class builds the brush. Otherwise the fill's procedure is recorded through
 * a CmxRenderContext into a PaperSettings page and rasterised into a Bitmap. That Bitmap is stored
 * back into Fill.Images as a single raster image and tiled across the rectangle. Later calls on
 * the same fill then take the image branch, because Images is now set.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.ImageOptions;

internal sealed class ImageFillRenderer : ImageFillTexture
{
    private readonly IResolver resolver;

    public ImageFillRenderer(CmxImageFill fill, Matrix matrix, ResolutionSetting resolutions, IResolver resolver)
        : base(fill, matrix, resolutions)
    {
        this.resolver = resolver;
    }

    public override BrushDescriptor CreateShape(RectangleF rectangle)
    {
        if (this.Fill.Images != null && this.Fill.Images.Length > 0)
        {
            // The unlock sits in finally, so the first image is released even when the base class
            // throws.
            this.Fill.Images[0].EnterBitmapLock();
            try
            {
                return base.CreateShape(rectangle);
            }
            finally
            {
                this.Fill.Images[0].ExitBitmapLock();
            }
        }

        using (System.Drawing.Image img = this.ConvertCmxProcedureToImage(this.Fill.Procedure))
        {
            this.Fill.Images = new CmxRasterImage[]
                {
                    ImageTools.ToRasterImage(img)
                };

            return this.RenderTile(img, rectangle);
        }
    }

    private static System.Drawing.Image ConvertPaperToImage(PaperSettings paper)
    {
        // Bitmap rejects a non-positive size, so the paper must be at least one pixel in each
        // direction.
        var image = new System.Drawing.Bitmap(paper.GetPixelWidth(), paper.GetPixelHeight());
        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(image))
        {
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            gr.PageUnit = System.Drawing.GraphicsUnit.Point;

            var pageRenderer = new PageRenderer2();
            pageRenderer.FitScale(paper, paper.GetSize(), gr, -1f, -1f, paper.GetSize().Width, paper.GetSize().Height);
        }

        return image;
    }

    private PaperSettings ConvertCmxProcedureToPaper<T>(T cmxProcedure, RectangleF bounds)
        where T : class
    {
        float scaleFactorX, scaleFactorY;
        // The page size uses the absolute bounds size, clamped to at least 1 in each direction. A
        // width of 0.4 gives a page width of 1 and a scale factor of 2.5; a width of -50 gives 50
        // and a factor of -1.
        var paper = new PaperSettings((float)MathHelper.Max(Math.Abs(bounds.Width), 1d), (float)MathHelper.Max(Math.Abs(bounds.Height), 1d));
        scaleFactorX = paper.GetWidth() / bounds.Width;
        scaleFactorY = paper.GetHeight() / bounds.Height;

        // this matrix translates the start to zero and flips the bottom of the object to its top
        var transformMatrix = new TransformMatrix();
        // The translation is appended before the scale. With bounds X=10, Y=20, W=100, H=50, the
        // point (10,70) maps to (0,0) and the point (10,20) maps to (0,-50), then to (0,50). The
        // top edge lands at zero and the bottom edge at the page height.
        transformMatrix.Translate(-bounds.X, -bounds.Y - bounds.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
        transformMatrix.Scale(scaleFactorX, -scaleFactorY, System.Drawing.Drawing2D.MatrixOrder.Append);

        var rec = new CmxRenderContext(this.resolution, this.resolver, new VectorRasterizationOptions());
        rec.StartRecording(transformMatrix);

        SmartObjectFactory.Create<T>(cmxProcedure).Render(rec);
        rec.EndRecording();

        // The recorded drawing becomes the page's content, which ConvertPaperToImage then draws.
        paper.AddChild(rec.GetResult());

        return paper;
    }

    private System.Drawing.Image ConvertCmxProcedureToImage(CmxProcedure procedure)
    {
        return ConvertPaperToImage(this.ConvertCmxProcedureToPaper<CmxProcedure>(procedure, procedure.BoundBox));
    }
}
