/*
 * Types for export: per-page callbacks around saving a page, multi-page selection modes, PDF and
 * PNG compression choices, positioning modes, render error codes, and the results of TIFF option
 * validation.
 */
namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Receives the page number and the image after that page is exported; because the image is
    /// passed by value, the handler cannot swap it.
    /// </summary>
    public delegate void AfterPageExportAction(int pageNumber, Image image);

    /// <summary>
    /// Takes the image by ref, so a handler can replace the page's image before it is exported.
    /// </summary>
    public delegate void BeforePageExportAction(int pageNumber, ref Image image);

    public enum MultiPageMode
    {
        Pages = 0,
        Titles = 1,
        Range = 2,
        TimeInterval = 3,
        AllPages = 4
    }

    public enum PdfImageCompressionOptions
    {
        Auto = 0,
        None = 1,
        Rle = 2,
        Flate = 3,
        LzwBaselinePredictor = 4,
        LzwOptimizedPredictor = 5,
        Jpeg = 6,
        Ccitt3 = 7,
        Ccitt4 = 8
    }

    public enum PngCompressionLevel
    {
        ZipLevel0 = 0,
        ZipLevel1 = 1,
        ZipLevel2 = 2,
        ZipLevel3 = 3,
        ZipLevel4 = 4,
        ZipLevel5 = 5,
        ZipLevel6 = 6,
        ZipLevel7 = 7,
        ZipLevel8 = 8,
        ZipLevel9 = 9,
        /// <summary>
        /// 10 lies outside the 0–9 range of the ZipLevel members, so it is a separate choice rather
        /// than a numeric level.
        /// </summary>
        DeflateRecomended = 10
    }

    public enum PositioningTypes
    {
        DefinedByDocument = 0,
        DefinedByOptions = 1,
        Relative = 2
    }

    public enum RenderErrorCode
    {
        MissingHeader = 0,
        MissingLayouts = 1,
        MissingBlocks = 2,
        MissingDimensionStyles = 3,
        MissingStyles = 4
    }

    public enum TiffOptionsError
    {
        /// <summary>
        /// Zero, so a default-initialised value means no error.
        /// </summary>
        NoError = 0,
        NoColorMap = 1,
        ColorMapLengthInvalid = 2,
        CompressionSppMismatch = 3,
        PhotometricCompressionMismatch = 4,
        PhotometricSppMismatch = 5,
        NotSupportedAlphaStorage = 6,
        PhotometricBitsPerSampleMismatch = 7,
        Baseline6OptionsMismatch = 8
    }

    public enum TypeOfEntities
    {
        Entities2D = 0,
        Entities3D = 1
    }
}
