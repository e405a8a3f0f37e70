namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Provides base options for object separation.
    /// </summary>
    public class MaskingOptions
    {
        /// <summary>
        /// Background object number
        /// </summary>
        public const int BackgroundObjectNumber = 0;

        private SegmentationMethod method;
        private IMaskingArgs args;
        private ImageOptionsBase exportOptions;
        /// <summary>
        /// Rectangle.Empty is the default value and means no area has been set.
        /// </summary>
        private Rectangle maskingArea = Rectangle.Empty;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool decompose = false;
        /// <summary>
        /// The default is transparent, so removed background becomes see-through unless a color is
        /// set.
        /// </summary>
        private Color backgroundReplacementColor = Color.Transparent;

        /// <summary>
        /// Gets or sets the segmentation method.
        /// </summary>
        /// <value>
        /// The segmentation method.
        /// </value>
        public SegmentationMethod Method
        {
            get { return this.method; }
            set { this.method = value; }
        }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>
        /// The arguments.
        /// </value>
        public IMaskingArgs Args
        {
            get { return this.args; }
            set { this.args = value; }
        }

        /// <summary>
        /// Gets or sets the export options.
        /// </summary>
        /// <value>
        /// The export options.
        /// </value>
        public ImageOptionsBase ExportOptions
        {
            get { return exportOptions; }
            set { this.exportOptions = value; }
        }

        /// <summary>
        /// Gets or sets the masking area.
        /// </summary>
        /// <value>
        /// The masking area.
        /// </value>
        public Rectangle MaskingArea
        {
            get { return maskingArea; }
            set { this.maskingArea = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether masking result should return all layers by palette index from the Palette building or as a decomposition of a mask.
        /// </summary>
        /// <value>
        ///   <c>true</c> if layers should return all layers by palette index from the Palette building without decomposition of a mask by it inner areas (closed paths); otherwise, <c>false</c> if mask automatically is splitted by closed regions and these regions are splitted by object areas.
        /// </value>
        public bool Decompose
        {
            get { return decompose; }
            set { this.decompose = value; }
        }

        /// <summary>
        /// Gets or sets the color of the background replacement.
        /// </summary>
        /// <value>
        /// The color of the background replacement.
        /// </value>
        public Color BackgroundReplacementColor
        {
            get { return this.backgroundReplacementColor; }
            set { this.backgroundReplacementColor = value; }
        }
    }
}
