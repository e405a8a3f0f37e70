/*
 * Writes a document either as markup or as a raster image. ExportDocument always renders the image
 * to a markup string and encodes it as UTF-8. When RasterCheck rejects the graphics, those bytes
 * go straight to the stream; otherwise WriteImage rasterizes into it, working either on the given
 * CachedImage or on one it builds from the bytes and disposes afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ImageExporter5
{
    //----------------------fields--------------------------

    private System.IO.Stream stream;
    private IStringCodec codec;

    //----------------------constructors--------------------

    public ImageExporter5(System.IO.Stream stream, IStringCodec codec)
    {
        // A null stream throws ArgumentNullException. The codec is not checked.
        this.stream = stream;
        this.codec = codec;
        if (stream == null)
            throw new ArgumentNullException("stream");
    }

    //----------------------methods-------------------------

    public void ExportDocument(ToleranceValue image, bool keepRatio, CachedImage graphics, RenderSettings2 option)
    {
        if (image == null)
            throw new ArgumentNullException("image");
        // Without options, the quality value 2 is used.
        var quality = (ZenviNor.ImageOptions.RasterizationQualityValue)(option != null ? (int)option.GetQuality() : 2);
        var svgContent = MarkupExporter.Export(image, false, this.codec, keepRatio, quality);
        var data = System.Text.Encoding.UTF8.GetBytes(svgContent);

        if (!RasterCheck.IsSupported(graphics))
        {
            this.stream.Write(data, 0, data.Length);
            return;
        }

        WriteImage(graphics, data, this.stream, option);
    }

    internal static void WriteImage(CadRasterImage2 image, byte[] data, System.IO.Stream output, RenderSettings2 option)
    {
        if (image == null)
            throw new ShapeRenderingException("Invalid graphics instance.");
        var rasterizer = image as CachedImage;
        var metaOption = new RenderSettings11();
        if (option != null)
            option.CopyTo(metaOption);

        // The size is set after the options are copied, so the image's own size overrides any size
        // they held.
        metaOption.SetSize((ZenviNor.SizeF)image.GetSize());

        var disposeSvg = false;
        if (rasterizer == null)
        {
            // When no CachedImage is passed in, one is built from the markup bytes and given the
            // source's user data. It is then flagged for disposal in the finally block.
            using (var stream = new MemoryStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Position = 0;
                rasterizer = new CachedImage(stream);
                disposeSvg = true;

                rasterizer.SetUserData(image.GetUserData());
            }
        }

        try
        {
            rasterizer.ApplyChange(metaOption);
            // The cached image must be a RasterCanvas; any other type fails this cast.
            var metaImg = (RasterCanvas)rasterizer.GetCachedImage();
            var sceneState = new ObjectSceneState();
            sceneState.SetLoader(metaOption);
            CachedImage.WriteRasterizedImage(output, metaImg, sceneState, image.GetBounds());
        }
        finally
        {
            if (disposeSvg)
                rasterizer.Dispose();
        }
    }
}
