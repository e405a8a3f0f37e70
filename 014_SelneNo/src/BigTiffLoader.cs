using SelneNo;
using SelneNo.FileFormats.BigTiff;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;

/// <summary>
/// A TIFF loader variant whose products are BigTiffImage and BigTiffOptions.
/// </summary>
internal sealed class BigTiffLoader : TiffLoader
{
    /// <summary>
    /// Creates the tiff stream reader.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <returns></returns>
    protected override TiffStreamReader CreateTiffStreamReader(StreamContainer streamContainer)
    {
        // The header is read before the reader is created so the reader uses the file's byte
        // order.
        var header = TiffHeaderInfo.ReadTiffHeader(streamContainer);

        return TiffStreamFactory.GetTiffReader(streamContainer, header.GetByteOrder(), true);
    }

    /// <summary>
    /// Creates the image.
    /// </summary>
    /// <param name="tiffFrames">The tiff frames.</param>
    /// <returns></returns>
    protected override Image CreateImage(TiffFrame[] tiffFrames)
    {
        {
            return new BigTiffImage(tiffFrames);
        }
    }

    /// <summary>
    /// Creates the tiff options.
    /// </summary>
    /// <param name="photometricInterpretationClosedValues">The photometric interpretation closed values.</param>
    /// <returns></returns>
    protected override TiffOptions CreateOptions(TiffDataType[] photometricInterpretationClosedValues)
    {
        {
            return new BigTiffOptions(photometricInterpretationClosedValues);
        }
    }
}
