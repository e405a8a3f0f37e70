using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents an image effect that adjusts the hue, saturation and lightness of an image.
    /// </summary>
    public sealed class EmfPlusHueSaturationLightnessEffect : EmfPlusImageEffectsObjectType
	{
        /// <summary>
        /// Amount to change the hue of the the image measured in degrees
        /// </summary>
        private int hueLevel;
        /// <summary>
        /// Amount to change the saturation of the image
        /// </summary>
        private int saturationLevel;
        /// <summary>
        /// Amount to change the lightness of the image.
        /// </summary>
        private int lightnessLevel;
        /// <summary>
        /// Gets or sets the hue level.
        /// </summary>
        /// <value>The hue level.</value>
        public int HueLevel
        {
            // Stored without clamping or range checks, so out-of-range levels pass through
            // unchanged to whatever reads the effect.
            get
            {
                return this.hueLevel;
            }
            set
            {
                this.hueLevel = value;
            }
        }
        /// <summary>
        /// Gets or sets the saturation level.
        /// </summary>
        /// <value>The saturation level.</value>
        public int SaturationLevel
        {
            // Like HueLevel, kept as given with no clamping.
            get
            {
                return this.saturationLevel;
            }
            set
            {
                this.saturationLevel = value;
            }
        }
        /// <summary>
        /// Gets or sets the lightness level.
        /// </summary>
        /// <value>The lightness level.</value>
        public int LightnessLevel
        {
            // Like the other levels, it has no clamping. A newly created effect holds zero here.
            get
            {
                return this.lightnessLevel;
            }
            set
            {
                this.lightnessLevel = value;
            }
        }
    }
}
