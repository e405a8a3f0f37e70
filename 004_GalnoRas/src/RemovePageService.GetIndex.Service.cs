/*
 * Removes one page, by 0-based index, from a multi-page image by dispatching on its concrete
 * format type, since each format exposes removal differently. GIF and WebP remove the block found
 * at that index in their block or page list. APNG pops a frame, DICOM removes a page, and TIFF
 * removes a frame after moving its active frame. Any other image type throws
 * DocumentFormatException.
 */
using GalnoRas.Redaction.Exceptions;
using SelneNo;
using SelneNo.FileFormats.Apng;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Webp;

/// <summary>
/// Remove page service class
/// </summary>
internal sealed class ImagePageRemover
{
    /// <summary>
    /// index goes straight into each format's list or array, so it is 0-based in every branch.
    /// </summary>
    internal static void RemovePage2(Image image, int index)
    {
        // Removing of a page is dependent of an image type (format)
        if (image is GifImage)
        {
            ((GifImage)image).RemoveBlock(((GifImage)image).Blocks[index]);
            return;
        }
        
        if (image is ApngImage)
        {
            ((ApngImage)image).PopFrameAt(index);
            return;
        }

        if (image is DicomImage)
        {
            ((DicomImage)image).RemovePage(index);
            return;
        }

        if (image is WebPImage)
        {
            ((WebPImage)image).RemoveBlock(((WebPImage)image).Pages[index] as WebPFrameBlock);
            return;
        }

        if (image is TiffImage)
        {
            var tiffImage = (TiffImage)image;
            // Before RemoveFrame, the active frame is set away from the removed index: to the last
            // frame when the first is removed, otherwise to the first frame.
            if (index == 0)
            {
                tiffImage.ActiveFrame = tiffImage.Frames[tiffImage.Frames.Length - 1];
            }
            else
            {
                tiffImage.ActiveFrame = tiffImage.Frames[0];
            }

            tiffImage.RemoveFrame(index);
            return;
        }

        throw new DocumentFormatException(string.Format("This type of image: {0} does not support page removal redactions.", image.GetType().Name));
    }
}
