/*
 * Holds a signature picture as a file type plus its encoded bytes. The first constructor keeps the
 * given file type and no bytes unless convert is set. With convert, it re-encodes the stream as
 * BMP, JPEG or PNG, and when an active search context has a barcode recognition region it crops to
 * that region instead. The second constructor always loads the image and takes its bytes from an
 * ARGB 32-bit conversion, re-encoding to the target type only when convert is set. The static
 * helpers pick encoder options, crop, and apply barcode or QR-code options to a signature.
 */
using System.IO;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureImage
{
    private FileType fileType;
    private byte[] imageBytes;

    public SignatureImage(FileType fileType, bool convert, Stream stream, FileType targetType, SearchContext3 searchContext = null)
    {
        Assign(fileType);
        Assign((byte[])null);
        if (convert)
        {
            // Any target other than BMP, JPEG, JPG or PNG falls back to PNG, so the stored file
            // type can differ from targetType.
            FileType outputType = IsSupportedImageType(targetType) ? targetType : FileType.PNG;
            Stream source = stream;
            SelneNo.ImageOptionsBase options = CreateImageOptions(outputType);
            Assign(outputType);
            byte[] bytes;
            // Cropping is tried only while the search context reports active. With no recognition
            // or no region, bounds stays null and CropImage returns the source stream unchanged,
            // so its bytes are read as they are, without re-encoding.
            if (searchContext != null && searchContext.IsActive())
            {
                BarCodeResult recognition = searchContext.Recognition();
                System.Drawing.Rectangle? bounds = null;
                if (recognition != null)
                {
                    BarCodeRegionParameters region = recognition.Region;
                    if (region != null)
                    {
                        bounds = DrawingCopyExtensions.CopyRectangle(region.Rectangle);
                    }
                }
                source = CropImage(options, source, bounds);
                bytes = StreamHelper.ReadAllBytes(source);
            }
            else
            {
                // Without an active search context, the whole image is re-encoded with the chosen
                // options.
                using (SelneNo.Image image = ImageLoader4.LoadImage(source))
                {
                    using (MemoryStream output = new MemoryStream())
                    {
                        image.Save(output, options);
                        bytes = StreamHelper.ReadAllBytes(output);
                    }
                }
            }
            Assign(bytes);
        }
    }

    public SignatureImage(bool convert, Stream stream, FileType targetType)
    {
        Assign(FileType.PNG);
        Assign((byte[])null);
        using (SelneNo.Image image = ImageLoader4.LoadImage(stream))
        {
            // The bytes are first set to the ARGB conversion. With convert they are then
            // overwritten by the encoded output; without it, the file type stays PNG.
            Assign(TransparentSignatureRenderer.ConvertToArgb32(image));
            if (convert)
            {
                Assign(IsSupportedImageType(targetType) ? targetType : FileType.PNG);
                SelneNo.ImageOptionsBase options = CreateImageOptions(GetFileType());
                using (MemoryStream output = new MemoryStream())
                {
                    image.Save(output, options);
                    Assign(StreamHelper.ReadAllBytes(output));
                }
            }
        }
    }

    public FileType GetFileType()
    {
        return fileType;
    }

    private void Assign(FileType value)
    {
        fileType = value;
    }

    public byte[] GetImageBytes()
    {
        return imageBytes;
    }

    private void Assign(byte[] value)
    {
        imageBytes = value;
    }

    /// <summary>
    /// Maps a file type to encoder options. A null type, or any type other than BMP, JPEG, JPG or
    /// PNG, yields null.
    /// </summary>
    private static SelneNo.ImageOptionsBase CreateImageOptions(FileType type)
    {
        SelneNo.ImageOptionsBase options = null;
        if (type == null)
        {
            return null;
        }
        if (type == FileType.BMP)
        {
            options = new SelneNo.ImageOptions.BmpOptions();
        }
        if (type == FileType.JPEG || type == FileType.JPG)
        {
            options = new SelneNo.ImageOptions.JpegOptions();
        }
        if (type == FileType.PNG)
        {
            options = new SelneNo.ImageOptions.PngOptions();
        }
        return options;
    }

    /// <summary>
    /// Saves only the given area of the image into a new memory stream using the supplied options.
    /// With a null stream or no bounds, the input stream is returned as it is.
    /// </summary>
    private static Stream CropImage(SelneNo.ImageOptionsBase options, Stream stream, System.Drawing.Rectangle? bounds)
    {
        Stream result = stream;
        if (stream != null && bounds.HasValue)
        {
            using (SelneNo.Image image = ImageLoader4.LoadImage(stream))
            {
                SelneNo.Rectangle area = TransparentSignatureRenderer.ToAsposeRectangle(bounds.GetValueOrDefault());
                result = new MemoryStream();
                image.Save(result, options, area);
            }
        }
        return result;
    }

    /// <summary>
    /// Options are applied only when the signature and options form a matching barcode pair or a
    /// matching QR-code pair and a stream is given. Both checks run, so each one applies on its
    /// own.
    /// </summary>
    public static void ApplyBarcodeOptions(SignOptions options, BaseSignature signature, Stream stream)
    {
        BarcodeSignature barcodeSignature = signature as BarcodeSignature;
        BarcodeSignOptions barcodeOptions = options as BarcodeSignOptions;
        if (barcodeSignature != null && barcodeOptions != null && stream != null)
        {
            barcodeSignature.ApplySignOptions(options, stream);
        }
        QrCodeSignOptions qrCodeOptions = options as QrCodeSignOptions;
        QrCodeSignature qrCodeSignature = signature as QrCodeSignature;
        if (qrCodeSignature != null && qrCodeOptions != null && stream != null)
        {
            qrCodeSignature.ApplySignOptions(options, stream);
        }
    }

    public static bool IsSupportedImageType(FileType type)
    {
        if (type == FileType.BMP || type == FileType.JPEG || type == FileType.JPG)
        {
            return true;
        }
        return type == FileType.PNG;
    }
}
