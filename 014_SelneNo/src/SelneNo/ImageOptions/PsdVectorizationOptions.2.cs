using SelneNo.FileFormats.Psd;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents PSD images vectorization options.
    /// </summary>
    [Configuration(FormatKind.Serializable)]
    public class PsdVectorizationOptions
    {
        [Serialized]
        private VectorDataCompositionMode vectorDataCompositionMode;


        /// <summary>
        /// Initializes a new instance of the <see cref="PsdVectorizationOptions"/> class.
        /// </summary>
        [DefaultConstructor]
        public PsdVectorizationOptions()
        {
            // The field is serialized, and this default applies only when the default constructor
            // runs.
            this.vectorDataCompositionMode = VectorDataCompositionMode.SingleSmartObject;
        }

        /// <summary>
        /// Gets vectorizeddata composition mode.
        /// </summary>
        public VectorDataCompositionMode VectorDataCompositionMode
        {
            get { return this.vectorDataCompositionMode; }
            set { this.vectorDataCompositionMode = value; }
        }
    }
}
