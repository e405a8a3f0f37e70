/*
 * Loads a raster image, either from an ImageSource at a requested pixel size or from a stream, and
 * prepares it for later merging. Both constructors store the result in resource and then call
 * OptimizeImage. That first sets a buffer-size hint from the process's private memory measured
 * against a fixed 4 GiB figure, and then applies the stored orientation. For JPEG the orientation
 * comes from EXIF, for TIFF from each frame, and for DNG from the tiff:Orientation element in XMP.
 * JPEG and TIFF orientations are reset to TopLeft after rotating.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Exif.Enums;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using GalnoRas.Merger.Exceptions;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Image = SelneNo.Image;

internal sealed class JpegLoader : SourceBase<Image, ImageSource>
{
    /// <summary>
    /// The ImageSource is passed to the base as owner, and GetMeta later reads it back for its
    /// Source and IsBlackWhite values.
    /// </summary>
    internal JpegLoader(ImageSource meta, int widthInPixels, int heightInPixels, bool convertToBlackWhite = false)
        : base(meta.Path, meta)
    {
        LoadAsJpeg(widthInPixels, heightInPixels, convertToBlackWhite);
        OptimizeImage();
    }

    /// <summary>
    /// The base name is a random id plus ".jpg" whatever format the stream holds, and there is no
    /// ImageSource here, so GetMeta returns null for this instance.
    /// </summary>
    internal JpegLoader(Stream stream, bool skipOrientationRawFile)
        : base(string.Format("{0}.{1}", RandomIds.UniqueId(), GetDefaultExtension()))
    {
        resource = DocumentOpener.OpenImage(stream, skipOrientationRawFile);

        OptimizeImage();
    }

    private ImageSource GetMeta()
    {
        return this.owner as ImageSource;
    }

    internal static string GetDefaultExtension()
    {
        return "jpg";
    }

    /// <summary>
    /// A multipage image reports its page count, and every other image counts as a single entry.
    /// </summary>
    internal override int GetEntryCount()
    {
        if (resource is IMultipageImage multipageImage)
        {
            return multipageImage.Pages.Length;
        }

        return 1;
    }

    private void LoadAsJpeg(int widthInPixels, int heightInPixels, bool convertToBlackWhite)
    {
        try
        {
            if (Measure2.Maximum.IsValid() &&
                (((150 << 18 | 14) ^ 5) & ResultCodeHelper.GetResultCode(typeof(GalnoRas.Merger.Metered).FullName)) << 2 != 4194340)
            {
                resource = Image.Load(buffer);
                return;
            }

            var isLicensed = convertToBlackWhite || GalnoRas.Merger.License.IsLicensed || !GetMeta().IsBlackWhite;
            resource = DocumentOpener.CreateImage(GetMeta().Source, widthInPixels, heightInPixels, isLicensed);
        }
        catch (ImageException e)
        {
            throw new GalnoRasMergerException(e.Message);
        }
    }

    /// <summary>
    /// The memory hint is set before rotating, so the rotation already runs under that hint.
    /// </summary>
    private void OptimizeImage()
    {
        resource = SetMemoryLimit(resource);
        resource = RotateAllImages(resource);
    }

    private static Image SetMemoryLimit(Image img)
    {
        var privateMemorySize = GetPrivateBytesCount();
        var systemMemorySize = GetHardwareBytesCount();

        var sizeLimit = GetBufferSizeHint(img.Size, privateMemorySize, systemMemorySize);
        img.BufferSizeHint = sizeLimit;

        return img;
    }

    /// <summary>
    /// The estimate is width times height times 4 bytes, doubled. For 10000×10000 that gives
    /// 800,000,000 bytes. With 3.5 GiB private memory the free figure is 512 MiB, and half of it,
    /// 256 MiB, is smaller, so the hint is 256. A 2000×1000 image needs 16,000,000 bytes, which
    /// fits, so the hint is 0.
    /// </summary>
    private static int GetBufferSizeHint(Size size, long privateMemorySize, long systemMemorySize)
    {
        var fullImageSizeBytes = (long)size.Width * (long)size.Height * 4L * 2L;
        var difference = systemMemorySize - privateMemorySize;

        // When private memory is at or above the 4 GiB figure the difference is not positive and
        // the result is 0.
        if (difference > 0)
        {
            if ((difference / 2) < fullImageSizeBytes)
            {
                return (int)(difference / 2 / 1024 / 1024);
            }
        }

        return 0;
    }

    /// <summary>
    /// This is a fixed 4 GiB figure, not a query of the installed memory.
    /// </summary>
    private static long GetHardwareBytesCount()
    {
        return 4294967296;
    }

    private static long GetPrivateBytesCount()
    {
        using (Process proc = Process.GetCurrentProcess())
        {
            return proc.PrivateMemorySize64;
        }
    }

    /// <summary>
    /// Only JPEG, TIFF and DNG images are rotated, and any other type is returned unchanged.
    /// </summary>
    private static Image RotateAllImages(Image newImage)
    {
        if (newImage is JpegImage jpegImage)
        {
            RotateJpeg(jpegImage);
        }
        else if (newImage is TiffImage tiffImage)
        {
            RotateTiff(tiffImage);
        }
        else if (newImage is DngImage dngImage)
        {
            RotateDng(dngImage);
        }

        return newImage;
    }

    private static void RotateJpeg(JpegImage jpegImage)
    {
        if (jpegImage.ExifData == null)
        {
            return;
        }

        var rotation = GetRotation((int)jpegImage.ExifData.Orientation);
        if (rotation != RotateFlipType.RotateNoneFlipNone)
        {
            jpegImage.RotateFlip(rotation);
            // Resetting the EXIF orientation keeps a later reader from applying the same rotation
            // a second time.
            jpegImage.ExifData.Orientation = ExifOrientation.TopLeft;
        }
    }

    private static void RotateDng(DngImage jpegImage)
    {
        // A missing ImgData, ImageDataParameters or XmpData gives null through the ?. chain, and
        // the method then returns without rotating.
        var xmpData = jpegImage.ImgData?.ImageDataParameters?.XmpData;
        if (string.IsNullOrEmpty(xmpData))
        {
            return;
        }

        var orientation = GetOrientationFromXmpData(xmpData);
        var rotation = GetRotation(orientation);
        if (rotation != RotateFlipType.RotateNoneFlipNone)
        {
            jpegImage.RotateFlip(rotation);
        }
    }

    /// <summary>
    /// Returns the integer in the first text node directly inside a tiff:Orientation element,
    /// matched without regard to case. A child element or an end tag clears the match. Malformed
    /// XML or non-numeric text gives -1, and no such element gives 1. GetRotation turns both into
    /// no rotation.
    /// </summary>
    private static int GetOrientationFromXmpData(string xmpData)
    {
        try
        {
            using (var reader = XmlReader.Create(new StringReader(xmpData)))
            {
                var isTiffOrientation = false;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            isTiffOrientation =
                                string.Equals(reader.Name, "tiff:Orientation", StringComparison.InvariantCultureIgnoreCase);
                            break;
                        case XmlNodeType.Text:
                            if (isTiffOrientation)
                            {
                                var orientation = int.Parse(reader.Value);
                                return orientation;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            isTiffOrientation = false;
                            break;
                    }
                }
            }
        }
        catch
        {
            return -1;
        }

        return 1;
    }

    private static void RotateTiff(TiffImage jpegImage)
    {
        // Every frame is checked on its own, so frames with different orientations each get their
        // own turn or flip.
        foreach (var frame in jpegImage.Frames)
        {
            var rotation = GetRotation((int)frame.FrameOptions.Orientation);
            if (rotation != RotateFlipType.RotateNoneFlipNone)
            {
                frame.RotateFlip(rotation);
                frame.FrameOptions.Orientation = TiffOrientations.TopLeft;
            }
        }
    }

    /// <summary>
    /// Maps EXIF orientation codes 2 to 8 to the turn or flip that shows the image upright, so for
    /// example 6 gives Rotate90FlipNone. Code 1 and any other value give no change.
    /// </summary>
    private static RotateFlipType GetRotation(int orientation)
    {
        switch (orientation)
        {
            case 2:
                return RotateFlipType.RotateNoneFlipX;
            case 3:
                return RotateFlipType.Rotate180FlipNone;
            case 4:
                return RotateFlipType.RotateNoneFlipY;
            case 5:
                return RotateFlipType.Rotate270FlipX;
            case 6:
                return RotateFlipType.Rotate90FlipNone;
            case 7:
                return RotateFlipType.Rotate90FlipX;
            case 8:
                return RotateFlipType.Rotate270FlipNone;
            default:
                return RotateFlipType.RotateNoneFlipNone;
        }
    }

}
