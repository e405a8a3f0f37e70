namespace Aspose.PSD.ImageOptions
{
    /// <summary>
    /// Why a set of TIFF options is invalid.
    /// </summary>
    public enum TiffOptionsError
    {
        NoError,
        NoColorMap,
        ColorMapLengthInvalid,
        CompressionSppMismatch,
        PhotometricCompressionMismatch,
        PhotometricSppMismatch,
        NotSupportedAlphaStorage,
        PhotometricBitsPerSampleMismatch,
        Baseline6OptionsMismatch
    }
}
