/*
 * Holds the settings for saving signed images, and turns a loaded source format plus a chosen
 * output format into SelneNo image options and a file extension. CreateImageOptions is the entry
 * point. CreateLoadImageOptions first builds options that match the source format, falling back to
 * PNG, and then the virtual BuildImageOptions on the save options may replace them with options
 * for the chosen output format. ResolveExtension follows the same order to get the extension.
 * Every constructor calls ResetDefaults, which sets FileFormat to Default, so the source format
 * carries through unless the caller picks another format.
 */
using GalnoRas.Signature.Domain;
using Image = SelneNo.Image;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides save options to work with images.
    /// </summary>
    public class ImagesSaveOptions : SaveOptions
    {
        /// <summary>
        /// Backing field for FileFormat. ImagesSaveFileFormat.Default means "keep the source
        /// format" in every resolver below.
        /// </summary>
        private ImagesSaveFileFormat _format;

        #region Fields

        /// <summary>
        /// Set to an empty string by ResetDefaults, and read or written only through GetOutputName
        /// and SetOutputName.
        /// </summary>
        private string _outputName;

        /// <summary>
        /// Assigned only through SetOverwriteExisting. No constructor here writes it, so it starts
        /// as false whatever value is passed to the base constructor.
        /// </summary>
        private bool _overwriteExisting;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSaveOptions"/> class.
        /// </summary>
        public ImagesSaveOptions()
        {
            // Every constructor runs this so that FileFormat starts as Default, whichever base
            // constructor ran.
            ResetDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType">Output type that defines how signed document saved.</param>
        public ImagesSaveOptions(OutputType outputType)
            : base(outputType)
        {
            ResetDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType">Output type that defines how signed document saved.</param>
        /// <param name="overwriteExistingFile">Defines overwrite of existing file while saveing signed file.</param>
        public ImagesSaveOptions(OutputType outputType, bool overwriteExistingFile)
            : base(outputType, overwriteExistingFile)
        {
            ResetDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesSaveOptions"/> class.
        /// </summary>
        /// <param name="outputType">Output type that defines how signed document saved.</param>
        /// <param name="fileFormat">Output file format for signed document.</param>
        /// <param name="overwriteExistingFile">Defines overwrite of existing file while saveing signed file.</param>
        public ImagesSaveOptions(OutputType outputType, ImagesSaveFileFormat fileFormat, bool overwriteExistingFile)
            : base(outputType, overwriteExistingFile)
        {
            ResetDefaults();

            // This must come after ResetDefaults, because ResetDefaults would otherwise overwrite
            // the requested format with Default.
            FileFormat = fileFormat;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Provides image's format design.
        /// </summary>
        public ImagesSaveFileFormat FileFormat
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// Resets the output name and the format, but not the overwrite flag.
        /// </summary>
        internal void ResetDefaults()
        {
            SetOutputName(string.Empty);
            FileFormat = ImagesSaveFileFormat.Default; // by default use the document type
        }

        /// <summary>
        /// Maps FileFormat to a new SelneNo options object with library defaults. Default
        /// and unlisted values return the passed-in options unchanged, so the source-derived
        /// settings carry through.
        /// </summary>
        internal virtual SelneNo.ImageOptionsBase BuildImageOptions(SelneNo.ImageOptionsBase imageOptions, SelneNo.Image image)
        {
            // Default returns the passed options, so the source-derived settings survive. Each
            // named format returns a new object with library defaults and drops the input.
            switch (FileFormat)
            {
                case ImagesSaveFileFormat.Default:
                    return imageOptions;
                case ImagesSaveFileFormat.Bmp:
                    return new SelneNo.ImageOptions.BmpOptions();
                case ImagesSaveFileFormat.Gif:
                    return new SelneNo.ImageOptions.GifOptions();
                case ImagesSaveFileFormat.Jpg:
                    return new SelneNo.ImageOptions.JpegOptions();
                case ImagesSaveFileFormat.Png:
                    return new SelneNo.ImageOptions.PngOptions();
                case ImagesSaveFileFormat.Psd:
                    return new SelneNo.ImageOptions.PsdOptions();
                case ImagesSaveFileFormat.Svg:
                    var svgOptions = new SelneNo.ImageOptions.SvgOptions();
                    // With a null image, the SVG options get no rasterization settings. Otherwise
                    // the page size equals the image size.
                    if (image != null)
                        svgOptions.VectorRasterizationOptions = new SelneNo.ImageOptions.SvgRasterizationOptions{PageSize = image.Size};
                    return svgOptions;
                case ImagesSaveFileFormat.Tiff:
                    // TIFF output is always requested as LZW-compressed RGBA, whatever layout the
                    // source had.
                    return new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba);
                case ImagesSaveFileFormat.Webp:
                    return new SelneNo.ImageOptions.WebPOptions();
                // Enum values not listed above are treated like Default.
                default:
                    return imageOptions;
            }
        }
        /// <summary>
        /// The four accessors below only read or write the private fields and do no checks.
        /// </summary>
        internal string GetOutputName()
        {
            return _outputName;
        }
     
        internal void SetOutputName(string outputName)
        {
            _outputName = outputName;
        }
        internal bool GetOverwriteExisting()
        {
            return _overwriteExisting;
        }
     
        internal void SetOverwriteExisting(bool overwriteExisting)
        {
            _overwriteExisting = overwriteExisting;
        }

        /// <summary>
        /// Returns the lowercased enum member name unless the format is Default. For example, Tiff
        /// gives "tiff" and Jpg gives "jpg", while Default returns the extension argument
        /// unchanged.
        /// </summary>
        internal static string ResolveFormatName(ImagesSaveFileFormat format, string extension)
        {
            string pdfExtension = extension;
            if (format != ImagesSaveFileFormat.Default)
            {
                pdfExtension = format.ToString().ToLower();
            }
            return pdfExtension;
        }


        /// <summary>
        /// Uses the enum member name in lowercase, so Png gives "png", Bitmap gives "bitmap" and
        /// Tif gives "tif", not a normalised extension.
        /// </summary>
        internal static string GetFormatExtension(global::FileFormat type)
        {
            return type.ToString().ToLower();

        }

        /// <summary>
        /// Example: a Jpeg source saved with ImagesSaveOptions whose FileFormat is Png gives "png".
        /// With any other SaveOptions type, or with FileFormat Default, it stays "jpeg".
        /// </summary>
        internal static string ResolveExtension(LoadOptions loadOptions, SaveOptions options)
        {
            // Relies on SetSourceFormat having been called on loadOptions. Otherwise the enum's
            // default value is used.
            string imageExtension = GetFormatExtension(loadOptions.GetSourceFormat());
            if (options is ImagesSaveOptions)
                imageExtension = ResolveFormatName(((ImagesSaveOptions)options).FileFormat, imageExtension);
            return imageExtension;
        }

        /// <summary>
        /// Maps the loaded source format to matching encoder options. Tif and Tiff both map to
        /// TIFF, and unlisted source formats get new PNG options.
        /// </summary>
        internal static SelneNo.ImageOptionsBase CreateLoadImageOptions(LoadOptions loadOptions, Image image)
        {
            // This PNG object is passed as the fallback to each case. Every listed case names a
            // concrete format, so each one replaces it with a new object.
            SelneNo.ImageOptionsBase imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Png, null);

            global::FileFormat type = loadOptions.GetSourceFormat();

            switch (type)
            {
                case global::FileFormat.Tif:
                case global::FileFormat.Tiff:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Tiff, imageOptions);
                    break;
                case global::FileFormat.Bitmap:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Bmp, imageOptions);
                    break;
                case global::FileFormat.Gif:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Gif, imageOptions);
                    break;
                case global::FileFormat.Jpeg:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Jpg, imageOptions);
                    break;
                case global::FileFormat.Png:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Png, imageOptions);
                    break;
                case global::FileFormat.Psd:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Psd, imageOptions);
                    break;
                case global::FileFormat.Svg:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Svg, imageOptions);
                    break;
                case global::FileFormat.Webp:
                    imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Webp, imageOptions);
                    break;
                default:
                        // Here the fallback argument is null, but Png still produces a new
                        // PngOptions.
                        imageOptions = CreateImageOptionsForFormat(image, ImagesSaveFileFormat.Png, null);                
                    break;
            }

            return imageOptions;
        }

        /// <summary>
        /// Source-format options are always built first, so BuildImageOptions can keep them when
        /// FileFormat is Default. The second step runs only for ImagesSaveOptions and its
        /// subclasses.
        /// </summary>
        internal static SelneNo.ImageOptionsBase CreateImageOptions(LoadOptions loadOptions, SaveOptions options, Image image)
        {
            SelneNo.ImageOptionsBase imageOptions = CreateLoadImageOptions(loadOptions, image);
            if (options is ImagesSaveOptions)
                imageOptions = ((ImagesSaveOptions)options).BuildImageOptions(imageOptions, image);
            return imageOptions;
        }

        /// <summary>
        /// Returns new options for each concrete format. For Default and unlisted values it returns
        /// imageOptions, which may be null. For Svg, image must be non-null, because its Size is
        /// read directly.
        /// </summary>
        internal static SelneNo.ImageOptionsBase CreateImageOptionsForFormat(Image image, ImagesSaveFileFormat format, SelneNo.ImageOptionsBase imageOptions)
        {
            SelneNo.ImageOptionsBase outputOptions = imageOptions;
            switch (format)
            {
                case ImagesSaveFileFormat.Bmp:
                    outputOptions = new SelneNo.ImageOptions.BmpOptions();
                    break;
                case ImagesSaveFileFormat.Gif:
                    outputOptions = new SelneNo.ImageOptions.GifOptions();
                    break;
                case ImagesSaveFileFormat.Jpg:
                    outputOptions = new SelneNo.ImageOptions.JpegOptions();
                    break;
                case ImagesSaveFileFormat.Png:
                    outputOptions = new SelneNo.ImageOptions.PngOptions();
                    break;
                case ImagesSaveFileFormat.Psd:
                    outputOptions = new SelneNo.ImageOptions.PsdOptions();
                    break;
                case ImagesSaveFileFormat.Svg:
                    outputOptions = new SelneNo.ImageOptions.SvgOptions()
                    {
                        VectorRasterizationOptions = new SelneNo.ImageOptions.SvgRasterizationOptions()
                        {
                            PageSize = image.Size
                        }
                    };
                    break;
                case ImagesSaveFileFormat.Tiff:
                    outputOptions = new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba);
                    break;
                case ImagesSaveFileFormat.Webp:
                    outputOptions = new SelneNo.ImageOptions.WebPOptions();
                    break;
                // Leaves outputOptions as the passed value, which is the same result as the
                // default branch.
                case ImagesSaveFileFormat.Default:
                    break;
                default:
                    outputOptions = imageOptions;
                    break;
            }
            return outputOptions;
        }

        #endregion Properties
    }
}
