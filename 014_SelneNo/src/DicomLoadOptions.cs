/*
 * Decodes one JPEG-compressed DICOM frame. LoadCore seeks the raw stream to the frame's start
 * offset, creates the first registered JPEG loader, picks a JPEG color mode from the photometric
 * interpretation and stores the decoded image on the frame entry. Both partial loads pass this
 * instance, the region, the scale and the target loader to a shared script engine. SetLoadEnabled
 * sets the flag that RequiresRawLoader returns.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageLoadOptions;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Dicom;

/// <summary>
///     Loads JPEG-compressed DICOM frames.
/// </summary>
internal sealed class DicomLoadOptions : DicomFrameBase
{
    /// <summary>
    /// Stays false until SetLoadEnabled(true) is called.
    /// </summary>
    private bool usePlanesSeparated;

    /// <summary>
    ///     Initializes a new instance of the <see cref="DicomLoadOptions" /> class.
    /// </summary>
    /// <param name="dicomImageInfo">The image info.</param>
    public DicomLoadOptions(DicomImageInfo dicomImageInfo)
        : base(dicomImageInfo)
    {
    }

    public override bool RequiresRawLoader()
    {
        return this.usePlanesSeparated;
    }

    public void SetLoadEnabled(bool enable)
    {
        usePlanesSeparated = enable;
    }

    protected override void LoadPartialArgb32(Rectangle rectangle, int scale, IPartialArgb32PixelLoader pixelLoader)
    {
        // The argument order is this instance, the rectangle, the scale, then the pixel sink.
        object[] args = new object[4];
        args[0] = this;
        args[1] = rectangle;
        args[2] = scale;
        args[3] = pixelLoader;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    protected override void LoadPartialRaw(Rectangle rectangle, int scale, IPartialRawDataLoader rawDataLoader)
    {
        // This uses the same argument order as the ARGB path, with the raw data sink in the last
        // slot.
        object[] args = new object[4];
        args[0] = this;
        args[1] = rectangle;
        args[2] = scale;
        args[3] = rawDataLoader;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", args);
    }

    protected override void LoadCore(Image image, Stream rawData, int frameNumber, LoadOptions loadOptions)
    {
        // frameNumber indexes FrameInfos directly, so it must be in range.
        FrameEntry frameInfo = FrameInfos[frameNumber];

        // Positions rawData at this frame's bytes before the JPEG loader reads it.
        DicomImageBase.SeekStream(frameInfo.StartOffset, rawData);
        IImageLoader loader = ImageLoadersRegistry.GetFirstSupportedDescriptorByFileFormat(FileFormat.Jpeg).CreateInstance();
        // Only loaders that implement IDisposableRaster get the image's PreserveFullInfo setting.
        if (loader is IDisposableRaster)
        {
            (loader as IDisposableRaster).PreserveFullInfo = image.PreserveFullInfo;
        }

        var streamContainer = new StreamContainer(rawData);
        DicomImageInfo dicomImageInfo = Info;

        var jpegLoadOptions = new JpegLoadOptions();
        string photoInterpretation = dicomImageInfo.PhotoInterpretation;
        // With a null interpretation, or one that matches none of the listed strings, no color
        // mode is set.
        if (photoInterpretation != null)
        {
            if (photoInterpretation == StringTable.GetString(1523012349))
            {
                jpegLoadOptions.SetColorMode(JpegCompressionColorMode.Rgb);
            }
            else if (photoInterpretation == StringTable.GetString(1523012133)
                || photoInterpretation == StringTable.GetString(1523012119))
            {
                jpegLoadOptions.SetColorMode(JpegCompressionColorMode.Grayscale);
            }
            else if (photoInterpretation == StringTable.GetString(1523012327)
                || photoInterpretation == StringTable.GetString(1523012308)
                || photoInterpretation == StringTable.GetString(1523012289)
                || photoInterpretation == StringTable.GetString(1523012287))
            {
                jpegLoadOptions.SetColorMode(JpegCompressionColorMode.YCbCr);
            }
        }

        Image image2 = loader.Load(streamContainer, jpegLoadOptions);
        if (image != null)
        {
            frameInfo.Payload = image2;
        }
    }
}
