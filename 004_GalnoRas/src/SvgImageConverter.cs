/*
 * Renders an SVG document to an image, then saves it again in the requested image format. Small
 * drawings get a larger canvas first. The SVG renderer then writes into streams from a
 * MemoryStreamProvider, and the first stream is reloaded as an image and saved with this job's
 * save options. ConvertImage then applies the image options to the output, and page requests
 * render the whole document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class SvgImageConverter : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad,
        new []{ ImageFileType.Tiff, ImageFileType.Tif, ImageFileType.Jpeg, ImageFileType.Jpg, ImageFileType.Png, ImageFileType.Gif, 
                ImageFileType.Bmp, ImageFileType.Ico, ImageFileType.Psd,  ImageFileType.Webp, ImageFileType.Jp2, ImageFileType.Emf,
                ImageFileType.Wmf, ImageFileType.Dcm, ImageFileType.Dicom, ImageFileType.Emz, ImageFileType.Wmz, ImageFileType.Tga, ImageFileType.Jfif, ImageFileType.J2k });

    protected override void WriteOutput(IConvertibleDocument a, Stream b, CancellationToken c = default)
    {
        var d = (SvgDocumentLoader)a;

        // Check document's size
        if (d.GetRootWidth() < 1920f)
        {
            // Only when both sides are small is the canvas widened to 1920 with the aspect ratio
            // kept: 960 by 600 gives 600 / 960 * 1920 = 1200, so 1920 by 1200.
            if (d.GetRootHeight() < 1200f)
            {
                var f = d.GetRootHeight() / d.GetRootWidth() * 1920f;
                d.ResizeCanvas(1920f, f);
            }
        }

        // Set canvas size
        var g = new Aspose.Svg.Rendering.Image.ImageRenderingOptions
        {
            PageSetup =
            {
                AnyPage = new Aspose.Svg.Drawing.Page(
                    new Aspose.Svg.Drawing.Size((int)d.GetRootWidth(), (int)d.GetRootHeight()))
            },
            BackgroundColor = System.Drawing.Color.Transparent
        };

        // Convert the first page of document into memory stream
        using var h = new MemoryStreamProvider();
        using (var i = LoaderFactory2.CreateSvgRenderer())
        using (var j = new Aspose.Svg.Rendering.Image.ImageDevice(g, h))
        {
            i.Render(j, d.GetDocument());
        }
        // Only the first rendered stream is used; it is rewound so the image loader reads from its
        // start.
        var k = h.GetStreams()[0];
        k.Position = 0L;

        // Draw image
        using (var l = LoaderFactory2.LoadImage(k))
        {
            var opt = this.GetSaveOptions(l);
            l.Save(b, opt);
        }
        ImageConverter.ConvertImage(b, (ImageQuavaLioptions)this.GetQuavaLioptions());
    }

    protected override void WriteOutputPage(IConvertibleDocument a, Stream b, int c, CancellationToken l = default)
    {
        this.WriteOutput(a, b, l);
    }
}
