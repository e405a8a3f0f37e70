/*
 * Writes one raster image as a single PDF page. The page takes the image's size unless a non-empty
 * size is given, and the image is placed at the origin so that it fills the page, using the
 * compression kind from the options.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System;

internal sealed class RasterPdfPageWriter : Object
{
    public RasterPdfPageWriter()
        : base()
    {
    }

    public void RenderRasterToPdf(RasterImage image, ArchiveWriter content, SizeF size, PdfOptions options, Boolean bilevel)
    {
        SizeF image_size = (SizeF)image.Size;
        // An empty size argument means the image's own size is used.
        if (size != SizeF.Empty)
        {
            image_size = size;
        }

        // Without DorroNixOptions, the default compression kind is used.
        ImageKind2 compression_method = default(ImageKind2);
        if (((options != null) && (options.DorroNixOptions != null)))
        {
            compression_method = (ImageKind2)(options.DorroNixOptions.Compression);
        }

        // BeginPage has to come before the image is added to the current page, and EndPage closes
        // that page afterwards.
        content.BeginPage(image_size.Width, image_size.Height);

        RasterImageWrapper3 handler = new RasterImageWrapper3(image, bilevel);

        RasterImageNode ximage = new RasterImageNode(new System.Drawing.PointF(0, 0), new System.Drawing.SizeF(image_size.Width, image_size.Height), null);
        ximage.SetKind(compression_method);

        content.GetCurrentPage().arxt(ximage, handler);
        content.EndPage();
    }
}
