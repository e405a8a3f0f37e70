#region Namespaces

using System;
using System.Linq;

using GalnoRas.Conversion.FileTypes;

using PngOptions = SelneNo.ImageOptions.PngOptions;
using TiffFrame = SelneNo.FileFormats.Tiff.TiffFrame;
using TiffImage = SelneNo.FileFormats.Tiff.TiffImage;

#endregion

/// <summary>
/// Saves single pages of a multi page Tiff.
/// </summary>
internal sealed class TiffPageSaver3 : ConversionJob
{
    #region Fields

    /// <summary>
    /// The image to Word converter.
    /// </summary>
    private readonly ImageToWordConverter imageToWordConverter;

    #endregion

    #region Static Fields

    /// <summary>
    /// The can save to.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<FileType, FileType>> CanSaveTo = 
        PairFileTypes(
            ImageConverter4.CanLoad
            .Concat(EpsLoader.CanLoad)
            .Concat(HeicLoadHandler.CanLoad)
            .Concat(IcoFileLoader.CanLoad),
            FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffPageSaver3"/> class.
    /// </summary>
    /// <param name="options">
    /// The converter options.
    /// </param>
    public TiffPageSaver3(ConverterOptions options) : base(options)
    {
        // One converter is built per job and reused for every page written by this saver.
        this.imageToWordConverter = new ImageToWordConverter(options.GetConverterContext(), options.GetAppConfig());
    }

    #endregion

    #region Methods

    /// <summary>
    /// The convert by page.
    /// </summary>
    /// <param name="sourceFile">
    /// The source file.
    /// </param>
    /// <param name="targetStream">
    /// The target stream.
    /// </param>
    /// <param name="sourcePageNumber">
    /// The source page number.
    /// </param>
    /// <param name="cancellationToken">
    /// The cancellationToken.
    /// </param>
    protected override void WriteOutputPage(IConvertibleDocument sourceFile, System.IO.Stream targetStream, int sourcePageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // Only Tiff and Tif sources can be split by page; every other type throws before any cast.
        if (!Equals(sourceFile.FileType(), ImageFileType.Tiff) && !Equals(sourceFile.FileType(), ImageFileType.Tif))
        {
            throw new NotSupportedException("Saving by page is only supported when converting multi page Tiff");
        }

        // This cast relies on Tiff documents being loaded as ImageFrameSource; any other wrapper
        // throws InvalidCastException.
        var imageWrapper = (ImageFrameSource)sourceFile;

        // Page numbers are 1-based, so page 1 reads Frames[0]. A number past the frame count fails
        // at this index.
        TiffFrame tiffFrame = ((TiffImage)imageWrapper.GetSourceImage()).Frames[sourcePageNumber - 1];

        using (System.IO.Stream imageStream = new System.IO.MemoryStream())
        {
            // Each frame is re-encoded in memory as truecolor PNG with alpha before it is placed
            // in the Word document.
            tiffFrame.Save(imageStream, new PngOptions { ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha });

            // Orientation follows the whole image's height and width, not the single frame's. A
            // square image counts as portrait because the test is >=.
            this.imageToWordConverter.ConvertImagesToWord(targetStream, imageStream, imageWrapper.GetSourceImage().Height >= imageWrapper.GetSourceImage().Width ? ZenbeMex.Orientation.Portrait : ZenbeMex.Orientation.Landscape);
        }
    }
    #endregion
}
