/*
 * Rasterizes a CDR page, or the first page of a whole CDR image, into a RasterPage made of vector
 * groups. The base class calls CreateRasterizationOptions and RasterizePage, and RasterizePage
 * hands straight to RasterizeToImage. RasterizeToImage first finds the source page size from the
 * document. It then generates and flattens the page geometry. It picks the target size and source
 * rectangle from the options' Positioning, scales the target, and builds a canvas with borders on
 * both sides. An optional background is drawn first, then the geometry in its own container, which
 * is flipped into page coordinates.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.ImageOptions;

internal sealed class CdrPageRasterizer : RasterizerBase<CdrImagePage, CdrRasterizationOptions>
{
    readonly CdrImagePage itemsToRasterize;

    readonly CdrContext cdrDocument;

    ArgbColor backgroundColor;

    RasterPage canvas;

    public CdrPageRasterizer(CdrImagePage itemsToRasterize, RasterizationMode rasterizationMode, CdrContext cdrDocument) : base(itemsToRasterize) {
        backgroundColor = ArgbColor.Empty;
        this.itemsToRasterize = itemsToRasterize;
        // The mode stored here later decides whether the background gets filled; GetRenderMode
        // returns it.
        defaultRasterColorMode = rasterizationMode;
        this.cdrDocument = cdrDocument;
    }

    public RasterizationMode GetRenderMode() {
        return defaultRasterColorMode;
    }

    public RasterPage GetCanvas()
    {
        return canvas;
    }

    protected override CdrRasterizationOptions CreateRasterizationOptions()
    {
        return new CdrRasterizationOptions { PageSize = GetSize() };
    }

    protected override RasterPage RasterizePage(CdrRasterizationOptions options, Rectangle boundaries)
    {
        return RasterizeToImage(options, boundaries);
    }

    protected override void OnOptionsSet(VectorRasterizationOptions options)
    {
        // Only DefinedByOptions passes the options on to the base handler; the other positioning
        // modes skip it.
        if (options.Positioning == PositioningTypes.DefinedByOptions)
            base.OnOptionsSet(options);
    }

    private RasterPage RasterizeToImage(CdrRasterizationOptions options, Rectangle boundaries)
    {
        float scaleX = options.ScaleX;
        float scaleY = options.ScaleY;
        Image itmpr = GetImage();
        SizeF SrcSize = new SizeF(0, 0);
        if (itmpr is CdrImagePage) {
            CdrDocument document = cdrDocument.CdrDocument;
            int pNum;
            // Documents below version 400 address pages by PageNumber itself and later ones by
            // PageNumber + 1, so PageNumber 0 fetches page 0 or page 1.
            if (cdrDocument.Version < 400)
                pNum = ((CdrImagePage)itmpr).PageNumber;
            else pNum = ((CdrImagePage)itmpr).PageNumber + 1;
            var p0 = document.GetPage(pNum);
            SrcSize = new SizeF((int)p0.Width, (int)p0.Height);
        }
        // A zero page width or height falls back to the whole document's size; this also covers an
        // image that is not a CdrImagePage, which left SrcSize at 0×0.
        if (SrcSize.Width == 0 || SrcSize.Height == 0) //for some files wo pages
            SrcSize = new SizeF((int)((ICdrImage)itmpr).CdrDocument.Width, (int)((ICdrImage)itmpr).CdrDocument.Height);

        var generator = new CdrGeometryGenerator((ICdrImage)itmpr, options, cdrDocument);
        // Data is cached before the geometry is generated. The path is flattened once and then
        // serves both the Relative bounds and the drawing.
        itmpr.CacheData();
        generator.GenerateGeometry();
        var fullpath = generator.GetResultPath().Flatten();

        SizeF pgSize;   //target image size
        RectangleF shpSrcRect;  //source shape rect
        switch (options.Positioning)
        {
            case PositioningTypes.DefinedByOptions:
                pgSize = new SizeF(options.PageWidth, options.PageHeight);
                shpSrcRect = new RectangleF(0, 0, itmpr.Width, itmpr.Height);
                break;
            case PositioningTypes.DefinedByDocument:
                // A boundary with area replaces the page size as the target, while the source
                // rectangle still spans the full page.
                if (boundaries.HasArea)
                    pgSize = boundaries.Size;
                else
                    pgSize = SrcSize;
                shpSrcRect = new RectangleF(0, 0, SrcSize.Width, SrcSize.Height);
                if (itmpr is CdrImagePage)
                {
                    var prImg1 = ((CdrImagePage)itmpr).ParentImage;
                    var s1 = new System.Drawing.Size(prImg1.Width, prImg1.Height);
                    // Centers the page inside its parent image: a parent 1000 wide and a page 800
                    // wide give X = 100.
                    shpSrcRect.X = (s1.Width - shpSrcRect.Width) / 2;
                    shpSrcRect.Y = (s1.Height - shpSrcRect.Height) / 2;
                }
                break;
            case PositioningTypes.Relative:
                var boundaryGeom = new BoundaryGeometryGenerator();
                System.Drawing.RectangleF fullBoundaries = boundaryGeom.GetBoundaries(fullpath);
                // Relative positioning sizes the target to the bounds of the flattened geometry,
                // so the output fits what is drawn.
                shpSrcRect = GeometryConverter.ToRectangleF(fullBoundaries);
                pgSize = new SizeF((float)MathHelper.Ceiling(shpSrcRect.Width), (float)MathHelper.Ceiling(shpSrcRect.Height));
                break;
            default:
                throw new NotSupportedException(string.Format(ResourceStrings.GetString(1652382311), options.Positioning));
        }

        // Scaling comes after the size is chosen, so borders are added unscaled. A width of 200
        // with ScaleX 1.5 and BorderX 10 gives 300 + 20 before rounding at resolution 96.
        pgSize = new SizeF(pgSize.Width * scaleX, pgSize.Height * scaleY);
        RasterPage result = new RasterPage((float)MathHelper.CeilingToResolution(pgSize.Width + options.BorderX * 2, 96), (float)MathHelper.CeilingToResolution(pgSize.Height + options.BorderY * 2, 96));
        VectorCanvas g = new VectorCanvas();
        result.DrawGroup(g);

        backgroundColor = new ArgbColor(options.BackgroundColor.ToArgb());
        // Default mode fills when the color differs from ArgbColor.Empty, and Color mode fills
        // when IsEmpty is false; any other mode leaves the background unfilled.
        bool fillBackground = (defaultRasterColorMode == RasterizationMode.Default && backgroundColor != ArgbColor.Empty) || 
            defaultRasterColorMode == RasterizationMode.Color && !backgroundColor.IsEmpty();
        if (fillBackground)
        {
            // The background covers the whole result, borders included. It is added before the
            // drawing container, so it lies beneath it.
            VectorGroup r = VectorGroup.CreateRectangle(new System.Drawing.RectangleF(0f, 0f, result.GetWidth(), result.GetHeight()));
            var solidBrush = new CdrSolidFillStyle(backgroundColor);
            r.SetFill(solidBrush);
            g.DrawGroup(r);
        }

        //create new container
        var drawingGroup = new VectorCanvas();
        // The geometry gets its own container, so the flip into page coordinates moves only the
        // geometry and not the background.
        g.DrawGroup(drawingGroup);
        drawingGroup.DrawGroup(fullpath);

        // The as-cast yields null when the pages object is not a VectorImage.
        DrawingPageHelper.FlipToPageCoords(drawingGroup, pgSize.Width, pgSize.Height, options.BorderX, options.BorderY, 96, shpSrcRect,
            ((RectangleF)boundaries), (object)itemsToRasterize as VectorImage);

        return result;
    }

    private Image GetImage()
    {
        // A whole CdrImage is rasterized through its first page; anything else is used as it is.
        return ((object)itemsToRasterize is CdrImage cdrImage ? cdrImage.Pages[0] : itemsToRasterize);
    }
}
