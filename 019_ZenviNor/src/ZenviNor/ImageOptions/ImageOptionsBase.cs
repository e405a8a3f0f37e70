namespace ZenviNor.ImageOptions
{
    using System;
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Cad;
    using ZenviNor.Annotations;
    using ZenviNor;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>
    ///  Output image options
    /// </summary>
    [ComVisible(false)]
    public abstract class ImageOptionsBase
    {
        /// <summary>
        /// The mode
        /// </summary>
        private CadOutputMode mode;
        /// <summary>
        /// The rotation
        /// </summary>
        private RotateFlipType rotation;
        /// <summary>
        /// True if is it necessary to display annotations
        /// </summary>
        private bool displayAnnotations;
        /// <summary>
        /// The palette
        /// </summary>
        private IColorPalette palette;
        /// <summary>
        /// The resolution setting
        /// </summary>
        private ResolutionSetting resolutionSettings;
        /// <summary>
        /// The source
        /// </summary>
        private Source source;
        /// <summary>
        /// The vector rasterization options
        /// </summary>
        private VectorRasterizationOptions vectorRasterizationOptions;
        /// <summary>
        /// The timeout
        /// </summary>
        private int timeout = -1;
        /// <summary>
        /// The layers
        /// </summary>
        private string[] layers;
        /// <summary>
        /// The dwg data
        /// </summary>
        protected XmpPacketWrapper xmpData;
        /// <summary>
        /// Path to pc3 file
        /// </summary>
        private string pc3File;
        /// <summary>
        /// Cancellation token for task cancelation
        /// </summary>
        private CancellationToken cancelationToken = CancellationToken.None;
        /// <summary>
        /// The text of user watermark, which is used in the image when rendering
        /// </summary>
        private string userWatermarkText;
        /// <summary>
        /// The color of user watermark, which is used in the image when rendering
        /// </summary>
        private Color userWatermarkColor;
        /// <summary>
        /// True if Object IDs should be exported.
        /// </summary>
        protected bool exportIDs;
        /// <summary>
        /// The rendering bounds should be set to graphics bounds instead of graphic data.
        /// </summary>
        private bool renderToGraphicsBound;

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="ImageOptionsBase"/> class from being created.
        /// </summary>
        protected ImageOptionsBase()
        {
            // Rendering uses graphics bounds by default; the constructor that takes an image sets
            // the same default.
            this.RenderToGraphicsBound = true;
        }

        /// <summary>
        ///  Copy constructor.
        /// </summary>
        /// <param name="imageOptions"></param>
        protected ImageOptionsBase(ImageOptionsBase imageOptions)
        {
            // Copying from a null source is rejected up front rather than failing on the first
            // field read.
            if (imageOptions == null)
            {
                throw new System.ArgumentNullException("imageOptions");
            }
            // Only annotations, palette and the bounds flag are copied; every other setting takes
            // its field default in the new instance.
            this.displayAnnotations = imageOptions.displayAnnotations;
            // The palette reference is shared with the source options, not duplicated.
            this.palette = imageOptions.palette;
            this.RenderToGraphicsBound = imageOptions.RenderToGraphicsBound;
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="ImageOptionsBase"/> class.
        /// </summary>
        /// <param name="image"> Object implementing IImage to get default parameters from.</param>
        protected ImageOptionsBase(Image image)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException("image");
            }

            // The palette starts as the image's own palette, so output keeps the source colours
            // unless the caller replaces it.
            this.palette = image.Palette;

            this.RenderToGraphicsBound = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the target format of the export.
        /// </summary>
        public abstract FileFormat TargetFormat { get; }

        /// <summary>
        ///  Output format for vector formats.
        /// </summary>
        public CadOutputMode OutputMode { get => this.mode; set => this.mode = value; }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        public RotateFlipType Rotation { get => this.rotation; set => this.rotation = value; }

        /// <summary>
        /// Gets or sets an array of needed layers for export. 
        /// For default - null, all layers will be exported.
        /// </summary>
        public string[] Layers { get => this.layers; set => this.layers = value; }

        /// <summary>
        /// Gets or sets the XMP data.
        /// </summary>
        public virtual XmpPacketWrapper XmpData
        {
            // The base class keeps no XMP data: reads always return null and writes are discarded,
            // so a subclass must override both accessors to hold it.
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        public Source Source { get => this.source; set => this.source = value; }

        /// <summary>
        /// Gets or sets the palette.
        /// </summary>
        public virtual IColorPalette Palette { get => this.palette; set => this.palette = value; }

        /// <summary>
        /// Gets or sets the resolution setting.
        /// </summary>
        public virtual ResolutionSetting ResolutionSettings { get => this.resolutionSettings; set => this.resolutionSettings = value; }

        /// <summary>
        /// Gets or sets raster options used for renderering vector image
        /// </summary>
        public VectorRasterizationOptions VectorRasterizationOptions { get => this.vectorRasterizationOptions; set => this.vectorRasterizationOptions = value; }

        /// <summary>
        /// Gets or sets the timeout in seconds to use when loading, imports data into image. Default value is -1.
        /// </summary>
        public int Timeout { get => this.timeout; set => this.timeout = value; }

        /// <summary>
        /// Gets or sets path to pc3 file
        /// </summary>
        public string Pc3File { get => this.pc3File; set => this.pc3File = value; }

        /// <summary>
        /// Gets or sets the cancellation token.
        /// </summary>
        /// <value>
        /// The cancellation token.
        /// </value>
        public CancellationToken CancellationToken { get => this.cancelationToken; set => this.cancelationToken = value; }

        /// <summary>
        /// Gets or sets color of the user watermark.
        /// </summary>
        /// <value>
        /// The of user watermark.
        /// </value>
        public Color UserWatermarkColor { get => this.userWatermarkColor; set => this.userWatermarkColor = value; }

        /// <summary>
        /// The rendering bounds should be set to graphics bounds instead of graphic data.
        /// </summary>
        public bool RenderToGraphicsBound { get => this.renderToGraphicsBound; set => this.renderToGraphicsBound = value; }

        /// <summary>
        /// Gets or sets user defined watermark text that will be used as watermark in rendering.
        /// </summary>
        public string UserWatermarkText { get => this.userWatermarkText; set => this.userWatermarkText = value; }

        #endregion Properties

        /// <summary>
        /// Gets a value indicating whether the output is written in compact form.
        /// </summary>
        internal virtual bool IsCompactOutput()
        {
            // Subclasses override these hooks to describe their format; the base answers false to
            // each.
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether layers are always exported.
        /// </summary>
        internal virtual bool ForcesLayerExport()
        {
            return false;
        }

        internal virtual bool HasLayoutList()
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the export produces several pages.
        /// </summary>
        internal virtual bool IsMultiPageExport()
        {
            return false;
        }

        #region Export kind

        /// <summary>
        /// Unless a subclass overrides this, exports use the Autocad kind.
        /// </summary>
        internal virtual ExportKind GetDefaultExportKind()
        {
            return ExportKind.Autocad;
        }
        #endregion Export kind
        /// <summary>
        /// Gets a value indicating whether layers should be exported.
        /// </summary>
        /// <value>
        /// <c>true</c> if layers should be exported; otherwise, <c>false</c>.
        /// </value>
        internal bool ShouldExportLayers()
        {
            // A subclass that forces layer export overrides the caller's layer list, even a null
            // or empty one.
            if (this.ForcesLayerExport())
            {
                return true;
            }
            // Null or an empty array both mean no layer filter, matching the documented default of
            // exporting every layer.
            return this.Layers != null && this.Layers.Length > 0;
        }


        #region EDA Fix

        /// <summary>
        /// Gets a value indicating whether object IDs should be exported.
        /// </summary>
        internal bool ShouldExportIds()
        {
            // The flag is protected, so only a subclass can turn ID export on.
            return this.exportIDs;
        }

        /// <summary>
        /// Creates the transformer used by the renderer.
        /// </summary>
        internal virtual IImageTransformer CreateRenderer()
        {
            // Each call returns a new transformer; subclasses may supply a different one for their
            // format.
            return new RotateFlipDispatcher();
        }

        /// <summary>
        /// Loads pc3 settings to the image options.
        /// </summary>
        internal void LoadPc3Settings()
        {
            // A null or empty path means no plotter configuration was asked for, so the options
            // stay as they are.
            if (string.IsNullOrEmpty(this.Pc3File))
            {
                return;
            }
            // A missing file is skipped silently rather than raising an error, leaving the current
            // settings unchanged.
            if (!File.Exists(this.Pc3File))
            {
                return;
            }
            HandlerChain plotSettings = null;
            var settings = new ParseState3();
            // The file is opened read-only and closed by the using block before any settings are
            // applied.
            using (FileStream stream = File.Open(this.Pc3File, FileMode.Open, FileAccess.Read))
            {
                // If the stream cannot be parsed, nothing is applied, so a bad file never leaves
                // the options half-changed.
                if (!settings.ReadPlotSettingStream(stream, out plotSettings))
                {
                    return;
                }
            }

            // Parsing may report success yet produce no handler chain; in that case there is
            // nothing to apply.
            if (plotSettings == null)
            {
                return;
            }
            var pc3Setting = new VectorPageSizeApplier(this);

            // The handlers write the parsed plot settings back into this options object through
            // the applier.
            plotSettings.ApplyHandlers(pc3Setting);
        }
        #endregion
    }
}
