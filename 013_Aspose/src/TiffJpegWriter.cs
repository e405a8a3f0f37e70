/*
 * Saves images through the platform's JPEG and TIFF encoders. SaveJpeg sets the quality and
 * retries once on a Bitmap copy if the encoder throws. SaveTiff sets the compression, first
 * replacing the image through BitmapConverter for compression values 2 to 4. It returns an
 * EncodedImage holding the image, compression and parameters. AppendJpegFrame and FinishMultiFrame
 * reuse that state to add frames and to end the file, so they must follow SaveTiff.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal static class TiffJpegWriter
{
    private static readonly Hashtable compressionValues;

    static TiffJpegWriter()
    {
        // Maps each CompressionType to the encoder value that GetEncoderValue returns; a type
        // missing here gives null, and unboxing that null throws.
        compressionValues = new Hashtable();
        compressionValues.Add(CompressionType.None, EncoderValue.CompressionNone);
        compressionValues.Add(CompressionType.Rle, EncoderValue.CompressionRle);
        compressionValues.Add(CompressionType.Lzw, EncoderValue.CompressionLZW);
        compressionValues.Add(CompressionType.Ccitt3, EncoderValue.CompressionCCITT3);
        compressionValues.Add(CompressionType.Ccitt4, EncoderValue.CompressionCCITT4);
    }

    public static void SaveJpeg(Image image, Stream stream, int quality)
    {
        var imageCodecInfo = FindEncoder(ImageFormat.Jpeg);
        var encoderParameters = new EncoderParameters();
        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
        try
        {
            image.Save(stream, imageCodecInfo, encoderParameters);
        }
        catch (ExternalException)
        {
            // Rewinds the stream so the retry writes from the start.
            stream.Position = 0L;
            var bitmap = new Bitmap(image);
            try
            {
                bitmap.Save(stream, imageCodecInfo, encoderParameters);
            }
            finally
            {
                ((IDisposable)bitmap).Dispose();
            }
        }
    }

    public static EncodedImage SaveTiff(Image image, Stream stream, CompressionType compression, bool multiFrame)
    {
        if (RequiresBilevel(compression) && image.PixelFormat != PixelFormat.Format1bppIndexed)
        {
            image = new BitmapConverter().mzq((Bitmap)image);
        }

        var encoderParameters = CreateTiffParameters(compression, multiFrame);
        var imageCodecInfo = FindEncoder(ImageFormat.Tiff);
        image.Save(stream, imageCodecInfo, encoderParameters);
        var result = default(EncodedImage);
        result.d(image);
        result.d(compression);
        result.d(encoderParameters);
        return result;
    }

    public static void AppendJpegFrame(Image image, EncodedImage encoded)
    {
        Image source = image;
        if (RequiresBilevel(encoded.jyz()) && image.PixelFormat != PixelFormat.Format1bppIndexed)
        {
            image = new BitmapConverter().mzq((Bitmap)image);
        }

        // Keeps the first parameter's encoder and gives it a new value, so the parameter array
        // stored by SaveTiff is changed in place before the frame is added.
        encoded.jza().Param[0] = new EncoderParameter(encoded.jza().Param[0].Encoder, 23L);
        encoded.d().SaveAdd(image, encoded.jza());
        // Only an image converted here is disposed; the caller keeps ownership of the one passed
        // in.
        if (!object.ReferenceEquals(image, source))
        {
            image.Dispose();
        }
    }

    public static void FinishMultiFrame(EncodedImage encoded)
    {
        encoded.jza().Param[0] = new EncoderParameter(encoded.jza().Param[0].Encoder, 20L);
        encoded.d().SaveAdd(encoded.jza());
    }

    private static EncoderParameters CreateTiffParameters(CompressionType compression, bool multiFrame)
    {
        // The enum value goes through int to long because EncoderParameter takes a long here.
        var encoderParameter = new EncoderParameter(Encoder.Compression, (long)(int)GetEncoderValue(compression));
        if (multiFrame)
        {
            // Multi-frame saves place the save flag first and the compression second; the frame
            // methods rewrite Param[0].
            var encoderParameters = new EncoderParameters(2);
            encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 18L);
            encoderParameters.Param[1] = encoderParameter;
            return encoderParameters;
        }

        var encoderParameters2 = new EncoderParameters();
        encoderParameters2.Param[0] = encoderParameter;
        return encoderParameters2;
    }

    private static EncoderValue GetEncoderValue(CompressionType compression)
    {
        return (EncoderValue)compressionValues[compression];
    }

    private static ImageCodecInfo FindEncoder(ImageFormat format)
    {
        var imageEncoders = ImageCodecInfo.GetImageEncoders();
        for (var i = 0; i < imageEncoders.Length; i++)
        {
            if (imageEncoders[i].FormatID == format.Guid)
            {
                return imageEncoders[i];
            }
        }

        // Raises ArgumentException when no installed encoder's FormatID matches the format's Guid.
        throw new ArgumentException(StringTable.d(2013459636) + format + StringTable.d(2013324165));
    }

    private static bool RequiresBilevel(CompressionType compression)
    {
        var value = (int)compression;
        if (value >= 2 && value <= 4)
        {
            return true;
        }

        return false;
    }
}
