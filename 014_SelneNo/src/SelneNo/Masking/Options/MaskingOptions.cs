namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Represents masking options.
    /// </summary>
    public class MaskingOptions
    {
        /// <summary>
        /// The masking area.
        /// </summary>
        private Rectangle maskingArea = Rectangle.Empty;

        /// <summary>
        /// The background replacement color.
        /// </summary>
        /// <remarks>Default is <see cref="Color.Transparent"/>.</remarks>
        private Color backgroundReplacementColor = Color.Transparent;

        /// <summary>
        /// The segmentation method.
        /// </summary>
        private SegmentationMethod method;

        /// <summary>
        /// The masking arguments. Depends on <see cref="SegmentationMethod"/> selected.
        /// </summary>
        private IMaskingArgs args;

        /// <summary>
        /// The desired export options.
        /// </summary>
        private ImageOptionsBase exportOptions;

        /// <summary>
        /// A value indicating whether the image should be decomposed to separate layers. If mask contains more than two colors, each color will be decomposed to separate layer.
        /// </summary>
        private bool decompose;

        /// <summary>
        /// The number of the background object.
        /// </summary>
        public const int BackgroundObjectNumber = 0;

        /// <summary>
        /// Gets or sets the segmentation method to use.
        /// </summary>
        /// <value>
        /// Default is <see cref="SegmentationMethod.Auto"/>
        /// </value>
        public SegmentationMethod Method { get { return this.method; } set { this.method = value; } }

        /// <summary>
        /// Gets the masking arguments. Depends on <see cref="SegmentationMethod"/> selected.
        /// </summary>
        public IMaskingArgs Args { get { return this.args; } set { this.args = value; } }

        /// <summary>
        /// Gets or sets the desired export options.
        /// </summary>
        /// <example>You can use one of the following export options:
        /// <list type="bullet">
        /// <item>GifOptions</item>
        /// <item>PngOptions</item>
        /// </list>
        /// </example>
        public ImageOptionsBase ExportOptions { get { return this.exportOptions; } set { this.exportOptions = value; } }

        /// <summary>
        /// Gets or sets the masking area.
        /// </summary>
        public Rectangle MaskingArea { get { return this.maskingArea; } set { this.maskingArea = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the image should be decomposed to separate layers.
        /// If mask contains more than two colors, each color will be decomposed to separate layer.
        /// </summary>
        public bool Decompose { get { return this.decompose; } set { this.decompose = value; } }

        /// <summary>
        /// Gets or sets the background replacement color.
        /// </summary>
        /// <remarks>Default is <see cref="Color.Transparent"/>.</remarks>
        public Color BackgroundReplacementColor { get { return this.backgroundReplacementColor; } set { this.backgroundReplacementColor = value; } }
    }
}
