/*
 * Records watermark results in an image's XMP metadata. It finds a raster image from either an
 * ImageContentPart or an ImageContent, creates an empty XMP packet when the image has none, and
 * reads any existing Watermarks attribute. It then appends meta info for each result of the
 * watermark and writes the serialized list back. Content without a raster image is left unchanged.
 */
using System;
using System.Collections.Generic;

internal sealed class XmpWatermarkWriter : IHostContext
{
    public void WriteMetaInfo(GalnoRas.Watermark.Contents.ContentPart content, GalnoRas.Watermark.Watermark watermark)
    {
        // Try to get image
        var imagePart = content as ImageContentPart;
        if (imagePart == null)
        {
            var imageContent = content as GalnoRas.Watermark.Contents.Image.ImageContent;
            if (imageContent != null)
            {
                imagePart = imageContent.GetImage();
            }
        }

        // Get image
        var image = imagePart?.GetImage() as SelneNo.RasterImage;
        if (image == null)
        {
            return;
        }

        // Get metadata
        if (image.XmpData == null)
        {
            var xmpHeaderPI = new SelneNo.Xmp.XmpHeaderPi(Guid.NewGuid().ToString());
            var xmpTrailerPI = new SelneNo.Xmp.XmpTrailerPi(true);
            var xmpMeta = new SelneNo.Xmp.XmpMeta();

            var xmpData = new SelneNo.Xmp.XmpPacketWrapper(xmpHeaderPI, xmpTrailerPI, xmpMeta);
            image.XmpData = xmpData;
        }

        // Get watermark info
        var info = image.XmpData.Meta.GetAttribute("Watermarks");
        // A missing or blank attribute starts a new list; otherwise earlier entries are kept and
        // new ones are appended after them.
        var documentMetaInfo = string.IsNullOrWhiteSpace(info)
            ? new GalnoRas.Watermark.Internal.MetaInfo.DocumentMetaInfoContext
                {
                    Watermarks = new List<GalnoRas.Watermark.Internal.MetaInfo.WatermarkMetaInfo>()
                }
            : MetaInfoSerializer.Deserialize(info);

        // Add any new items to watermark info
        foreach (GalnoRas.Watermark.Watermarks.Results.BaseWatermarkResult result in watermark.GetResults())
        {
            documentMetaInfo.Watermarks.Add(result.CreateMetaInfo());
        }
        
        // Check size
        var xmpInfo = MetaInfoSerializer.Serialize(documentMetaInfo);
        // The serialized text, counted in bytes of Encoding.Default, is saved only when under
        // 65504 bytes; at or over that size the write is skipped and the previous attribute stays
        // as it was.
        if (System.Text.Encoding.Default.GetBytes(xmpInfo).Length < 65504)
        {
            // Save watermark info
            image.XmpData.Meta.AddAttribute("Watermarks", xmpInfo);
        }
    }
}
