/*
 * Exports an image as an HTML5 canvas. PrepareSource stores the image in a field, and SaveCore
 * later writes it to the stream with the paper settings and canvas options, so PrepareSource must
 * run first.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

internal sealed class Html5CanvasImageExporter : VectorRasterizingExporter
{
    private Image sourceImage;

    [global::System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName()
    {
        return FileFormat.Html5Canvas.ToString();
    }

    protected override void PrepareSource(ExporterBase.PageContext context, Image image)
    {
        base.PrepareSource(context, image);
        // SaveCore receives no image, so this field is how the image reaches the writer.
        sourceImage = image;
    }

    protected override void SaveCore(
        ExporterBase.PageContext context,
        PaperSettings paper,
        Stream stream,
        ImageOptionsBase imageOptions,
        Rectangle bounds)
    {
        // Nothing is written when paper is null or the options are not Html5CanvasOptions.
        if (paper != null &&
            imageOptions is Html5CanvasOptions options)
        {
            Html5CanvasExporter.WriteHtml5Canvas(stream, paper, options,
                sourceImage);
        }
    }

    protected override bool CanExport(Image image, ImageOptionsBase imageOptions)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return true;
    }
}
