/*
 * Exports only PageImage inputs. Each is wrapped in a ChartSeriesProvider with winding fill and
 * passed to RenderPages along with the stream, options and bounds. Any other image throws
 * ArgumentException, and GetImageType returns null.
 */
using System;
using ZenviNor.ImageOptions;

internal sealed class ExportHandler : VectorImageExporter
{
    [System.Runtime.CompilerServices.SpecialName]
    public override Type GetImageType() => null;

    public override void Export(ZenviNor.Image image, System.IO.Stream stream, ImageOptionsBase options, ZenviNor.Rectangle bounds)
    {
        if (image is PageImage pageImage)
            this.RenderPages(image, new ChartSeriesProvider(pageImage,
                FillMode.Winding), stream, options, bounds);
        else
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));
    }
}
