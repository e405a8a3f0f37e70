/*
 * Produces the brush for a CMX image fill cropped to a bounding box. If the fill already holds
 * raster images, dksf is called on the first one before the base crop, and dksg is called after it
 * even when the crop throws. Otherwise the fill's procedure is drawn through a VectorRenderer onto
 * a page whose transform fits the procedure's bounding box with Y flipped. That page is rasterized
 * to a GDI+ bitmap, and the bitmap is stored back as the fill's only image before becoming a
 * texture brush, so later Crop calls on this fill take the first path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CmxRasterFill : ImageFillBrush
{
    /// <summary>
    /// Handed to the VectorRenderer built for each procedure page.
    /// </summary>
    private readonly IDisposableProvider visitor;

    public CmxRasterFill(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxImageFill style,
        SelneNo.Matrix transformation, SelneNo.ResolutionSetting resolution,
        IDisposableProvider visitor) : base(style, transformation, resolution)
    {
        this.visitor = visitor;
    }

    public override BrushBase Crop(SelneNo.RectangleF boundBox)
    {
        if (this.imageFill.Images != null && this.imageFill.Images.Length > 0)
        {
            this.imageFill.Images[0].dksf();
            try
            {
                return base.Crop(boundBox);
            }
            finally
            {
                this.imageFill.Images[0].dksg();
            }
        }

        using (Image img = RenderProcedure(this.imageFill.Procedure))
        {
            this.imageFill.Images = new SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRasterImage[]
            {
                RasterImageConverter.ToCmxRasterImage(img)
            };
            return CreateTextureBrush(img, boundBox);
        }
    }

    private static Image RenderPage(Aspose.Rendering.GarmenixPage page)
    {
        var bitmap = new Bitmap(page.dptj(), page.dptk());
        using (var graphics = Graphics.FromImage(bitmap))
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.PageUnit = GraphicsUnit.Point;
            var renderer = new GdiRenderer();
            renderer.ComputeFitScale(page, page.dpte(), graphics, -1f, -1f, page.dpte().Width,
                page.dpte().Height);
        }

        return bitmap;
    }

    private Aspose.Rendering.GarmenixPage CreatePage<T>(T state, SelneNo.RectangleF boundBox) where T : class
    {
        const double resolution = 1;
        Aspose.Rendering.GarmenixPage page = new Aspose.Rendering.GarmenixPage(
            (float) UnitConverter2.PixelsToPointsAtDpi(Math.Abs(boundBox.Width), resolution),
            (float) UnitConverter2.PixelsToPointsAtDpi(Math.Abs(boundBox.Height), resolution));
        float scaleX = page.dptg() / boundBox.Width;
        float scaleY = page.dpth() / boundBox.Height;

        var transform = new Transform2D();
        // Translating by -X and -(Y + Height) and then scaling Y by a negative factor flips the
        // box: with X=10, Y=20 and Height=50, the point (10, 70) lands at (0, 0) and (10, 20)
        // lands at (0, 50 * scaleY).
        transform.Translate(-boundBox.X, -boundBox.Y - boundBox.Height, MatrixOrder.Append);
        transform.Scale(scaleX, -scaleY, MatrixOrder.Append);

        var renderer = new VectorRenderer(this.ajks, visitor,
            new SelneNo.ImageOptions.VectorRasterizationOptions());
        renderer.PushCanvas(transform);
        SpecIdentifierFactory.CreateIdentifier(state).pmn(renderer);
        renderer.ApplyStyles();
        page.qoz(renderer.GetRecordedCanvas());
        return page;
    }

    private Image RenderProcedure(SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure procedure)
    {
        return RenderPage(CreatePage(procedure,
            procedure.BoundBox));
    }
}
