using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

namespace Aspose.PSD.FileFormats.Psd.Layers.Animation
{
    /// <summary>
    /// Represents layer state on specific frame.
    /// </summary>
    public sealed class LayerState
    {
        private int id;
        private bool enabled;
        private BlendMode blendMode;
        private Point positionOffset;
        private double horizontalFXRf;
        private double verticalFXRf;
        private double opacity;
        private double fillOpacity;
        private LayerStateEffects stateEffects;

        /// <summary>
        /// Initializes a new instance of the LayerState class.
        /// </summary>
        public LayerState()
        {
            // Defaults for a new state: enabled, Normal blending, no offset, and opacity and fill
            // opacity of 100. HorizontalFXRf and VerticalFXRf are not set, so they start at 0.
            this.Enabled = true;
            this.BlendMode = BlendMode.Normal;
            this.PositionOffset = Point.Empty;
            this.Opacity = 100;
            this.FillOpacity = 100;
            // StateEffects is assigned only here, through the private setter, so it is never null.
            // Callers change effects in place instead of replacing them.
            this.StateEffects = new LayerStateEffects(new FxDescriptor());
        }

        /// <summary>
        /// Gets or sets layer id.
        /// </summary>
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets or sets layer enabled field.
        /// </summary>
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Gets or sets layer blend mode.
        /// </summary>
        public BlendMode BlendMode
        {
            get { return this.blendMode; }
            set { this.blendMode = value; }
        }

        /// <summary>
        /// Gets or sets layer position offset.
        /// </summary>
        public Point PositionOffset
        {
            get { return this.positionOffset; }
            set { this.positionOffset = value; }
        }

        /// <summary>
        /// Gets or sets layer reference horizontal scale of final layer rendering - normaly equals to 100%.
        /// </summary>
        public double HorizontalFXRf
        {
            // The value is stored as given. Nothing here sets or enforces the 100% the summary
            // calls normal.
            get { return this.horizontalFXRf; }
            set { this.horizontalFXRf = value; }
        }

        /// <summary>
        /// Gets or sets layer reference vrtical scale of final layer rendering - normaly equals to 100%.
        /// </summary>
        public double VerticalFXRf
        {
            get { return this.verticalFXRf; }
            set { this.verticalFXRf = value; }
        }

        /// <summary>
        /// Gets or sets layer opacity.
        /// </summary>
        public double Opacity
        {
            get { return this.opacity; }
            set { this.opacity = value; }
        }

        /// <summary>
        /// Gets or sets layer fill opacity.
        /// </summary>
        public double FillOpacity
        {
            get { return this.fillOpacity; }
            set { this.fillOpacity = value; }
        }

        /// <summary>
        /// Gets or sets layer effects.
        /// </summary>
        public LayerStateEffects StateEffects {
            get { return this.stateEffects; }
            private set { this.stateEffects = value; }
        }
    }
}
