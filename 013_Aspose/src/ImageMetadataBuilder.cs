/*
 * Builds an image metadata collection from a raster image. Every result gets a file-kind entry and
 * a frame-count entry. A TIFF image whose active frame has a source also gets a third entry
 * describing its separated-colour layout. The file kind is found by testing format flags in a
 * fixed order. The frame count is found by checking the image's runtime type. WithoutHiddenItems
 * is public and also feeds the TIFF frame count.
 */
using System;

internal static class ImageMetadataBuilder
{
    public static ImageMetadata BuildImageMetadata(RasterImage2 image)
    {
        var metadata = new ImageMetadata();
        metadata.GetEntries().Add(new MetadataEntry(KnownGuids.ProviderGuid, GetFileKind(image.GetColorMapValue())));
        metadata.GetEntries().Add(new MetadataEntry(KnownGuids.HandlerGuid, GetFrameCount(image)));
        var tiff = image as TiffImage;
        // When there is no active frame or it has no source, the metadata holds only the first two
        // entries.
        if (tiff != null && tiff.GetActiveFrame()?.GetSource() != null)
        {
            ImageSource source = tiff.GetActiveFrame().GetSource();
            var bitsPerSample = source.GetBitsPerSample();
            var compression = source.GetCompression();
            // Example: a Separated image with bits {8,8,8,8} and LZW compression is supported.
            // Bits {8,8,8,16}, a count other than four, or 12-bit samples make it unsupported.
            bool isSupported = source.GetPhotometric() == Photometric.Separated
                && bitsPerSample != null
                && bitsPerSample.Length == 4
                && bitsPerSample[1] == bitsPerSample[0]
                && bitsPerSample[2] == bitsPerSample[0]
                && bitsPerSample[3] == bitsPerSample[0]
                && (bitsPerSample[0] == 8 || bitsPerSample[0] == 16)
                && (compression == TiffCompression.None
                    || compression == TiffCompression.Lzw
                    || compression == TiffCompression.Jpeg
                    || compression == TiffCompression.Packbits);
            var sampleFormats = source.GetSampleFormats();
            // Samples count as unsigned when sample formats are absent or empty, or when the first
            // format equals 1. Only that first value is read.
            bool isUnsigned = sampleFormats == null || sampleFormats.Length == 0 || sampleFormats[0] == 1;
            var info = new SeparatedImageInfo();
            info.SetIsSupported(isSupported);
            info.SetIsUnsigned(isUnsigned);
            info.SetPhotometric((int)source.GetPhotometric());
            info.SetBitsPerSample((int)bitsPerSample[0]);
            info.SetSamplesPerPixel((int)source.GetSamplesPerPixel());
            metadata.GetEntries().Add(new MetadataEntry(KnownGuids.SinkGuid, info));
        }
        return metadata;
    }

    public static DocumentProvider[] WithoutHiddenItems(DocumentProvider[] items)
    {
        // Keeps the items whose profile flags do not have Flag1 set, for example two of three
        // frames when one carries Flag1.
        return Array.FindAll(items, item => (item.GetProfile().GetFlags() & ProfileFlags.Flag1) == 0);
    }

    /// <summary>
    /// The flags are tested from Bmp through Ico, and the first full match wins. A value carrying
    /// both the Bmp and Png bits therefore yields Bmp, and a value matching none yields
    /// Unsupported.
    /// </summary>
    private static ImageFileKind GetFileKind(ImageFormat2 format)
    {
        if ((format & ImageFormat2.Bmp) == ImageFormat2.Bmp)
        {
            return ImageFileKind.Bmp;
        }
        if ((format & ImageFormat2.Png) == ImageFormat2.Png)
        {
            return ImageFileKind.Png;
        }
        if ((format & ImageFormat2.Jpeg) == ImageFormat2.Jpeg)
        {
            return ImageFileKind.Jpeg;
        }
        if ((format & ImageFormat2.Gif) == ImageFormat2.Gif)
        {
            return ImageFileKind.Gif;
        }
        if ((format & ImageFormat2.Tiff) == ImageFormat2.Tiff)
        {
            return ImageFileKind.Tiff;
        }
        if ((format & ImageFormat2.Ico) == ImageFormat2.Ico)
        {
            return ImageFileKind.Icon;
        }
        return ImageFileKind.Unsupported;
    }

    /// <summary>
    /// The type checks run in order: a group layer first, then TIFF, then ImageSet, and any other
    /// image counts as one frame.
    /// </summary>
    private static int GetFrameCount(RasterImage2 image)
    {
        var group = image as GroupLayer;
        if (group != null)
        {
            // Only children that are BlockFactory instances count as frames.
            return Array.FindAll(group.GetChildrenArray(), item => item is BlockFactory).Length;
        }
        var tiff = image as TiffImage;
        if (tiff != null)
        {
            return WithoutHiddenItems(tiff.GetFrames()).Length;
        }
        var imageSet = image as ImageSet;
        if (imageSet != null)
        {
            return ((MultiFrameImage)imageSet).GetFrameCount();
        }
        return 1;
    }
}
