/*
 * Loads an image from the operation's stream and records its frame count, which is the TIFF frame
 * count or 1 for any other image. Both shorter Load overloads funnel into the three-argument one,
 * which rewinds the stream, clears the load options' enabled flag, loads the image and passes the
 * count to ValidateStreamLength. FrameCount lives on the shared singleton, so it holds the value
 * from the most recent load.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Tiff;

/// <summary>
/// Loads images and counts the frames of TIFF images.
/// </summary>
internal sealed class TiffImageLoader : SingletonBase<TiffImageLoader>, ISaveHandler
{
    public int FrameCount { get; set; }

    public object Load(SignatureOperation operation)
    {
        Stream stream = operation.GetHandler().GetSeekableStream();
        return Load(stream, operation);
    }

    public object Load(Stream stream, SignatureOperation operation)
    {
        return Load(stream, operation, false);
    }

    public object Load(Stream stream, SignatureOperation operation, object state)
    {
        StreamUtils.ResetPosition(stream);
        operation.GetLoadOptions().SetEnabledFlag(false);
        SelneNo.Image image = SelneNo.Image.Load(stream);
        FrameCount = 1;
        try
        {
            TiffImage tiffImage = image as TiffImage;
            if (tiffImage != null)
            {
                FrameCount = tiffImage.Frames.Length;
            }
        }
        catch (Exception)
        {
        }
        operation.ValidateStreamLength(stream, FrameCount);
        return image;
    }
}
