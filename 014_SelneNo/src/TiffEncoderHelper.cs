/*
 * Saves images through the GDI+ encoders: JPEG at a given quality, and TIFF as either a single
 * frame or a multi-page sequence. A multi-page save runs in a fixed order. SaveTiffFrame with
 * multiFrame true writes the first page and returns an ExportState holding the image, the
 * compression and the encoder parameters. AppendTiffFrame then adds each further page through
 * SaveAdd on that image, and FlushTiffFrames ends the sequence. A static table maps the
 * compression enum to GDI+ encoder values, and the LZW and CCITT modes first threshold any image
 * that is not 1 bpp indexed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

internal static class TiffEncoderHelper
{
    /// <summary>
    /// Filled once in the static constructor; a compression with no entry here makes
    /// GetEncoderValue throw, because the cast unboxes null.
    /// </summary>
    private static readonly Hashtable CompressionValues;

    static TiffEncoderHelper()
    {
        CompressionValues = new Hashtable();
        CompressionValues.Add(ImageCompression.None, EncoderValue.CompressionNone);
        CompressionValues.Add(ImageCompression.Rle, EncoderValue.CompressionRle);
        CompressionValues.Add(ImageCompression.Lzw, EncoderValue.CompressionLZW);
        CompressionValues.Add(ImageCompression.Ccitt3, EncoderValue.CompressionCCITT3);
        CompressionValues.Add(ImageCompression.Ccitt4, EncoderValue.CompressionCCITT4);
    }

    public static void SaveJpeg(Image image, Stream stream, int quality)
    {
        ImageCodecInfo encoder = GetEncoder(ImageFormat.Jpeg);
        EncoderParameters parameters = new EncoderParameters();
        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
        try
        {
            image.Save(stream, encoder, parameters);
        }
        catch (ExternalException)
        {
            // When GDI+ reports an error, the stream is rewound and a plain Bitmap copy is saved
            // in its place, so the stream must be seekable.
            stream.Position = 0L;
            using (Bitmap copy = new Bitmap(image))
            {
                copy.Save(stream, encoder, parameters);
            }
        }
    }

    public static ExportState SaveTiffFrame(Image image, Stream stream, ImageCompression compression, bool multiFrame)
    {
        if (RequiresBilevel(compression) && image.PixelFormat != PixelFormat.Format1bppIndexed)
        {
            // Threshold casts to Bitmap, so an image that is not a Bitmap throws here. The bilevel
            // copy, not the caller's image, is what gets saved and kept in the state.
            image = new BitmapThresholder().Threshold((Bitmap)image);
        }

        EncoderParameters parameters = CreateEncoderParameters(compression, multiFrame);
        ImageCodecInfo encoder = GetEncoder(ImageFormat.Tiff);
        image.Save(stream, encoder, parameters);
        ExportState state = default(ExportState);
        state.SetImage(image);
        state.SetSaveOptions(compression);
        state.SetEncoderParameters(parameters);
        return state;
    }

    /// <summary>
    /// Expects a state made with multiFrame true, because Param[0] must be the save flag that is
    /// rewritten here for a page frame.
    /// </summary>
    public static void AppendTiffFrame(Image image, ExportState state)
    {
        Image source = image;
        if (RequiresBilevel(state.GetSaveOptions()) && image.PixelFormat != PixelFormat.Format1bppIndexed)
        {
            image = new BitmapThresholder().Threshold((Bitmap)image);
        }

        state.GetEncoderParameters().Param[0] = new EncoderParameter(state.GetEncoderParameters().Param[0].Encoder, (long)EncoderValue.FrameDimensionPage);
        state.GetImage().SaveAdd(image, state.GetEncoderParameters());
        // Only the thresholded copy is disposed; the caller keeps ownership of the original page
        // image.
        if (!object.ReferenceEquals(image, source))
        {
            image.Dispose();
        }
    }

    /// <summary>
    /// Must be the last call of a multi-page save: it rewrites the save flag and calls SaveAdd
    /// without a page to end the sequence.
    /// </summary>
    public static void FlushTiffFrames(ExportState state)
    {
        state.GetEncoderParameters().Param[0] = new EncoderParameter(state.GetEncoderParameters().Param[0].Encoder, 20L);
        state.GetImage().SaveAdd(state.GetEncoderParameters());
    }

    private static EncoderParameters CreateEncoderParameters(ImageCompression compression, bool multiFrame)
    {
        EncoderParameter compressionParameter = new EncoderParameter(Encoder.Compression, (int)GetEncoderValue(compression));
        if (multiFrame)
        {
            EncoderParameters multiFrameParameters = new EncoderParameters(2);
            // The save flag goes first so that the page and flush steps can rewrite Param[0]
            // without touching the compression setting.
            multiFrameParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 18L);
            multiFrameParameters.Param[1] = compressionParameter;
            return multiFrameParameters;
        }
        else
        {
            EncoderParameters singleFrameParameters = new EncoderParameters();
            singleFrameParameters.Param[0] = compressionParameter;
            return singleFrameParameters;
        }
    }

    private static EncoderValue GetEncoderValue(ImageCompression compression)
    {
        return (EncoderValue)CompressionValues[compression];
    }

    /// <summary>
    /// Searches the installed encoders in order; a format with no encoder throws an
    /// ArgumentException that names it.
    /// </summary>
    private static ImageCodecInfo GetEncoder(ImageFormat format)
    {
        ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
        for (int i = 0; i < encoders.Length; i++)
        {
            if (encoders[i].FormatID == format.Guid)
            {
                return encoders[i];
            }
        }

        string formatName = format == null ? null : format.ToString();
        throw new ArgumentException(StringTable.GetString(1522885002) + formatName + StringTable.GetString(1522932884));
    }

    /// <summary>
    /// Only LZW and the two CCITT modes count as bilevel here, so None and RLE save the image as
    /// given.
    /// </summary>
    private static bool RequiresBilevel(ImageCompression compression)
    {
        switch (compression)
        {
            case ImageCompression.Lzw:
            case ImageCompression.Ccitt3:
            case ImageCompression.Ccitt4:
            {
                return true;
            }

            default:
            {
                return false;
            }
        }
    }
}
