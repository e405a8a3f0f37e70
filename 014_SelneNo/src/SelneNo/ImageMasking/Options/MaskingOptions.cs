using SelneNo;

namespace SelneNo.ImageMasking.Options
{
    /// <summary>
    /// Holds all specific options for masking, such as the removal method, args, etc.
    /// </summary>
    public class MaskingOptions
    {
        /// <summary>
        /// The background object number constant.
        /// </summary>
        public const int BackgroundObjectNumber = 0;

        /// <summary>
        /// Empty by default; the property comment says an area, when set, makes other areas
        /// ignored.
        /// </summary>
        private Rectangle m_maskingArea = Rectangle.Empty;

        /// <summary>
        /// The method for decomposition.
        /// </summary>
        private SegmentationMethod m_method;

        /// <summary>
        /// Args containing specific parameters to set the decomposition method.
        /// </summary>
        private IMaskingArgs m_args;

        /// <summary>
        /// Background replacement color.
        /// </summary>
        private Color m_backgroundReplacementColor = Color.Transparent;

        /// <summary>
        /// The export options.
        /// </summary>
        private ImageOptionsBase m_exportOptions;

        /// <summary>
        /// The decompose.
        /// </summary>
        private bool m_decompose;

        /// <summary>
        /// The decomposition method which will be applied to the loaded image.
        /// </summary>
        public SegmentationMethod Method
        {
            // Defaults to Manual, the first enum member.
            get { return m_method; }
            set { m_method = value; }
        }

        /// <summary>
        /// Args containing specific parameters to set the decomposition method.
        /// </summary>
        public IMaskingArgs Args
        {
            // Stored as given; nothing here checks that its type matches the method.
            get { return m_args; }
            set { m_args = value; }
        }

        /// <summary>
        /// The image export options. This option is only valid for streams in the saving method.
        /// </summary>
        public ImageOptionsBase ExportOptions
        {
            get { return m_exportOptions; }
            set { m_exportOptions = value; }
        }

        /// <summary>
        /// The interested image area. If specified, other areas will be ignored
        /// </summary>
        public Rectangle MaskingArea
        {
            get { return m_maskingArea; }
            set { m_maskingArea = value; }
        }

        /// <summary>
        /// False by default.
        /// </summary>
        public bool Decompose
        {
            get { return m_decompose; }
            set { m_decompose = value; }
        }

        public Color BackgroundReplacementColor
        {
            // Transparent by default.
            get { return m_backgroundReplacementColor; }
            set { m_backgroundReplacementColor = value; }
        }
    }
}
