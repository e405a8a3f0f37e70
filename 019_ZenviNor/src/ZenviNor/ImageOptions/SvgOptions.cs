using ZenviNor.FileFormats.Dwf.DwfReader.Section.Adapters;
using ZenviNor;
using ZenviNor.ApplicationServices;
using ZenviNor.Common;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Provide the class for defining image settings
    /// </summary>
    public partial class SvgOptions : ImageOptionsBase, ITextAsShapesOptions
    {
        /// <summary>
        /// This is null until assigned, and nothing in this class requires a callback to be set.
        /// </summary>
        private ZenviNor.ImageOptions.SvgOptionsParameters.ISvgResourceKeeperCallback callback;

        /// <summary>
        /// If set to true, text is exported as
        /// <code>&lt;path&gt;</code>
        /// instead of
        /// <code>&lt;text&gt;</code>
        /// element, and no missing fonts issue is caused.
        /// Defaults to true.
        /// </summary>
        public bool TextAsShapes
        {
            get => textAsShapes;
            set => textAsShapes = value;
        }

        /// <summary>
        /// Callback used for
        /// primary output of bitmap fonts.
        /// </summary>
        public ZenviNor.ImageOptions.SvgOptionsParameters.ISvgResourceKeeperCallback Callback
        {
            get => callback;
            set => callback = value;
        }

        /// <summary>
        /// Flag indicates to rescale small line widths to adapt them to screen resolution and exported image size. Defaults to true.
        /// </summary>
        public bool RescaleSubpixelLinewidths
        {
            // This is only a flag, and the minimum line-width values keep their own settings
            // whether it is true or false.
            get => rescaleSubpixelLinewidths;
            set => rescaleSubpixelLinewidths = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use absolute rescaling].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use absolute rescaling]; otherwise, <c>false</c>.
        /// </value>
        public bool UseAbsoluteRescaling
        {
            get => useAbsoluteRescaling;
            set => useAbsoluteRescaling = value;
        }

        /// <summary>
        /// Gets or sets the minimum relative linewidth ratio.
        /// </summary>
        public float MinimumRelativeLinewidthRatio
        {
            get => minimumRelativeLinewidthRatio;
            set => minimumRelativeLinewidthRatio = value;
        }

        /// <summary>
        /// Gets or sets the minimum absolute nonscaled linewidth.
        /// </summary>
        public float MinimumAbsoluteNonscaledLinewidth
        {
            get => minimumAbsoluteNonscaledLinewidth;
            set => minimumAbsoluteNonscaledLinewidth = value;
        }

        /// <summary>
        /// Gets or sets the minimum linewidth.
        /// </summary>
        public float MinimumLinewidth
        {
            get => minimumLinewidth;
            set => minimumLinewidth = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [OmitDeclaration].
        /// </summary>
        /// <value>
        /// <c>true</c> if [OmitDeclaration]; otherwise, <c>false</c>.
        /// </value>
        public bool OmitDeclaration
        {
            // This is a plain flag with no effect on any other property of this class.
            get => omitDeclaration;
            set => omitDeclaration = value;
        }

        /// <summary>Gets or sets a value indicating whether [ExportLayers].</summary>
        /// <value>
        ///   <c>true</c> if [ExportLayers]; otherwise, <c>false</c>.</value>
        public bool ExportLayers
        {
            get => exportLayers;
            set => exportLayers = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ExportEntityIDs].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ExportEntityIDs]; otherwise, <c>false</c>.
        /// </value>
        public bool ExportEntityIDs
        {
            get => exportIDs;
            set => exportIDs = value;
        }

        /// <summary>Gets or sets the GroupingMode.</summary>
        public ZenviNor.ImageOptions.SvgOptionsParameters.GroupingMode GroupingMode
        {
            get => groupingMode;
            set => groupingMode = value;
        }

        /// <summary>
        /// The base class consults this override. It returns ExportLayers unchanged, so turning
        /// that property on is what forces layer export for SVG.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal override bool ForcesLayerExport() => exportLayers;

        /// <summary>
        /// Specifies the format the image will be serialized to.
        /// </summary>
        public override FileFormat TargetFormat => FileFormat.Svg;

        /// <summary>
        /// These are the defaults for a new instance, since the constructor assigns nothing. Text
        /// as paths and subpixel rescaling start on, while absolute rescaling, layer export and
        /// declaration omission start off.
        /// </summary>
        private bool textAsShapes = true;
        private bool rescaleSubpixelLinewidths = true;
        private bool useAbsoluteRescaling;
        /// <summary>
        /// The line-width limits default to 2500, 1 and 0.25. The setters store any float as given,
        /// including zero, negative or NaN, with no range check.
        /// </summary>
        private float minimumRelativeLinewidthRatio = 2500f;
        private float minimumAbsoluteNonscaledLinewidth = 1f;
        private float minimumLinewidth = 0.25f;
        private bool exportLayers;
        private bool omitDeclaration;
        /// <summary>
        /// Left unassigned, this holds the GroupingMode value numbered zero.
        /// </summary>
        private ZenviNor.ImageOptions.SvgOptionsParameters.GroupingMode groupingMode;

        /// <summary>Initializes a new instance of the
        /// <see cref="T:ZenviNor.ImageOptions.SvgOptions" />
        /// class.
        /// </summary>
        public SvgOptions()
        {
        }
    }
}
