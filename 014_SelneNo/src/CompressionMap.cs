/*
 * Saves System.Drawing images as JPEG at a given quality or as TIFF with a chosen compression,
 * including multi-page TIFFs. SaveTiff writes the first frame and returns an ImageEncodingState
 * holding the image, compression and encoder parameters. AddTiffFrame then appends pages through
 * that state and CloseTiffFrames flushes it, so the calls must run in that order on one state. For
 * the compressions IsCcittCompression accepts, an image that is not 1bpp indexed is first
 * converted with BitmapBinarizer.
 */
using System.Collections;
using System.IO;

internal static class CompressionMap
{
    /// <summary>
    /// Maps each TiffCompression to its boxed EncoderValue; filled once by the static constructor
    /// and only read afterwards.
    /// </summary>
    private static readonly Hashtable compressionValues;
    
    static CompressionMap()
    {
        compressionValues = new Hashtable
        {
            { TiffCompression.None, System.Drawing.Imaging.EncoderValue.CompressionNone },
            { TiffCompression.Rle, System.Drawing.Imaging.EncoderValue.CompressionRle },
            { TiffCompression.Lzw, System.Drawing.Imaging.EncoderValue.CompressionLZW },
            { TiffCompression.Ccitt3, System.Drawing.Imaging.EncoderValue.CompressionCCITT3 },
            { TiffCompression.Ccitt4, System.Drawing.Imaging.EncoderValue.CompressionCCITT4 }
        };
    }

    public static void SaveJpeg(System.Drawing.Image image, Stream stream, int quality)
    {
        System.Drawing.Imaging.ImageCodecInfo info = GetImageCodecInfo(System.Drawing.Imaging.ImageFormat.Jpeg);
        // The parameterless EncoderParameters holds one slot, used here for the quality, which is
        // passed as a long.
        System.Drawing.Imaging.EncoderParameters parameters = new System.Drawing.Imaging.EncoderParameters();
        parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
        try
        {
            image.Save(stream, info, parameters);
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
            // GDI+ can raise ExternalException when saving some images directly. The retry rewinds
            // the stream and saves a fresh Bitmap copy instead, which needs a seekable stream and
            // writes over the data from the start.
            stream.Position = 0;
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image))
                bitmap.Save(stream, info, parameters);
        }
    }

    public static ImageEncodingState SaveTiff(System.Drawing.Image mainImage, Stream stream, TiffCompression compressionType, bool useExistingStream)
    {
        // Lzw, Ccitt3 and Ccitt4 all pass IsCcittCompression, so for these an image not already
        // 1bpp indexed is replaced by a binarized copy. That copy is what the returned state keeps
        // for later frames.
        if (IsCcittCompression(compressionType) && mainImage.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
        {
            mainImage = new BitmapBinarizer().ToBinaryBitmap((System.Drawing.Bitmap)mainImage);
        }

        // With useExistingStream true, Param[0] is the MultiFrame save flag that AddTiffFrame and
        // CloseTiffFrames later overwrite, so a multi-page sequence must start from a SaveTiff
        // call with that flag set.
        System.Drawing.Imaging.EncoderParameters parameters = CreateEncoderParameters(compressionType, useExistingStream);
        System.Drawing.Imaging.ImageCodecInfo info = GetImageCodecInfo(System.Drawing.Imaging.ImageFormat.Tiff);

        mainImage.Save(stream, info, parameters);

        ImageEncodingState state = default(ImageEncodingState);
        state.SetImage(mainImage);
        state.SetEncoder(compressionType);
        state.SetEncoderParameters(parameters);
        return state;
    }

    public static void AddTiffFrame(System.Drawing.Image imageToAdd, ImageEncodingState model)
    {
        System.Drawing.Image source = imageToAdd;
        if (IsCcittCompression(model.GetEncoder()) && imageToAdd.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
        {
            imageToAdd = new BitmapBinarizer().ToBinaryBitmap((System.Drawing.Bitmap)imageToAdd);
        }

        // Reuses the encoder of Param[0] with the FrameDimensionPage value, turning the
        // first-frame MultiFrame flag into an add-page flag; Param[1] keeps the compression set by
        // SaveTiff.
        model.GetEncoderParameters().Param[0] = new System.Drawing.Imaging.EncoderParameter(model.GetEncoderParameters().Param[0].Encoder, (long)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);
        model.GetImage().SaveAdd(imageToAdd, model.GetEncoderParameters());
        // Only a binarized copy made here is disposed; the caller keeps ownership of the image it
        // passed in.
        if (!object.ReferenceEquals(imageToAdd, source))
        {
            imageToAdd.Dispose();
        }
    }

    public static void CloseTiffFrames(ImageEncodingState model)
    {
        // The Flush value ends the multi-frame TIFF started by SaveTiff; call it once, after the
        // last AddTiffFrame.
        model.GetEncoderParameters().Param[0] = new System.Drawing.Imaging.EncoderParameter(model.GetEncoderParameters().Param[0].Encoder, (long)System.Drawing.Imaging.EncoderValue.Flush);
        model.GetImage().SaveAdd(model.GetEncoderParameters());
    }

    private static System.Drawing.Imaging.EncoderParameters CreateEncoderParameters(TiffCompression compressionType, bool useExistingStream)
    {
        System.Drawing.Imaging.EncoderParameter encoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)GetCompressionValue(compressionType));
        if (useExistingStream)
        {
            System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(2);
            encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.MultiFrame);
            encoderParameters.Param[1] = encoderParameter;
            return encoderParameters;
        }
        
        System.Drawing.Imaging.EncoderParameters parameters = new System.Drawing.Imaging.EncoderParameters();
        parameters.Param[0] = encoderParameter;
        return parameters;
    }

    private static System.Drawing.Imaging.EncoderValue GetCompressionValue(TiffCompression value)
    {
        // A compression missing from the table yields null, and unboxing that to EncoderValue
        // throws.
        return (System.Drawing.Imaging.EncoderValue)compressionValues[value];
    }

    private static System.Drawing.Imaging.ImageCodecInfo GetImageCodecInfo(System.Drawing.Imaging.ImageFormat format)
    {
        // Scans the installed encoders in order and returns the first whose FormatID equals the
        // format's Guid.
        System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
        for (int i = 0; i < encoders.Length; i++)
        {
            if (encoders[i].FormatID == format.Guid)
            {
                return encoders[i];
            }
        }

        throw new System.ArgumentException("A codec for the " + format + " file format is not installed.");
    }
    
    private static bool IsCcittCompression(TiffCompression compression)
    {
        switch (compression)
        {
            case TiffCompression.Lzw:
            case TiffCompression.Ccitt3:
            case TiffCompression.Ccitt4:
                return true;
            default:
                return false;
        }
    }
}
