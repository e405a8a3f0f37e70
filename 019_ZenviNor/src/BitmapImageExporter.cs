/*
 * Exports bitmap images by turning them into page content for the shared vector export path.
 * Export accepts only a BitmapImage and throws for any other image type. It takes the image's
 * descriptor, wraps it in a ChartSeriesProvider with winding fill and passes it to RenderPages.
 * CreateSaveContext lets ExportMapper choose the output context from the options.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Bitmap;
using ZenviNor.ImageOptions;

internal sealed class BitmapImageExporter : VectorImageExporter
{
    internal override ImageBase CreateSaveContext(ImageOptionsBase fileOptions)
    {
        ImageBase back;
        back = ExportMapper.ConverterFor(fileOptions);
        return back;
    }
    #region Overrides of VectorImageExporter

    public override Type GetImageType()
    {
        return typeof(BitmapImage);
    }
    public override void Export(Image image, Stream target, ImageOptionsBase imageOptions, Rectangle sourceRectangle)
    {
        if (image is BitmapImage)
        {
            PageImage bitmap;
            ChartSeriesProvider newBitmap;

            bitmap = (image as BitmapImage).GetDescriptor();
            (image as BitmapImage).GetDescriptor().gizt((image as BitmapImage).gizu());
            // Winding fill treats overlapping areas by the nonzero winding rule, so
            // self-overlapping regions stay filled.
            newBitmap = new ChartSeriesProvider(bitmap, FillMode.Winding);

            RenderPages(image, newBitmap, target, imageOptions, sourceRectangle);
        }
        else
            throw new ArgumentException(@"Image must be bitmap image.");
    }
    #endregion
}
