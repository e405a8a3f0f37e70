using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

namespace Aspose.PSD.FileFormats.Psd.Layers.FillSettings
{
    /// <summary>
    /// Represents settings for the gradient map descriptor
    /// </summary>
    public class GradientMapSettings
    {
        private bool dither;
        private bool reverse;
        private InterpolationMethod interpolationMethod;
        private BaseGradient gradient;

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientMapSettings"/> class.
        /// </summary>
        public GradientMapSettings()
        {
            // Defaults: no dithering, not reversed, classic interpolation and a solid gradient.
            Dither = false;
            Reverse = false;
            InterpolationMethod = InterpolationMethod.Classic;
            Gradient = new SolidGradient();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this gradient has dithered rendering.
        /// </summary>
        public bool Dither { get => this.dither; set => this.dither = value; }

        /// <summary>
        /// Gets or sets a value indicating whether this gradient represents reversed version of colors representation.
        /// </summary>
        public bool Reverse { get => this.reverse; set => this.reverse = value; }

        /// <summary>
        /// Gets or sets interpolation method used to render gradient.
        /// </summary>
        public InterpolationMethod InterpolationMethod { get => this.interpolationMethod; set => this.interpolationMethod = value; }

        /// <summary>
        /// Gets or sets this gradient representation.
        /// </summary>
        public BaseGradient Gradient { get => this.gradient; set => this.gradient = value; }

        /// <summary>
        /// This is a multiply-and-add hash of Dither, Reverse and InterpolationMethod, in that
        /// order. Changing the order changes the result.
        /// </summary>
        internal int ComputeHash()
        {
            const int hashPower = 9511;
            // The first step already leaves int range (305717 × 9511 = 2,907,674,387). In the
            // default unchecked context the value wraps, and in a checked context it would throw.
            int godHash = 305717;
            godHash = godHash * hashPower + (Dither ? 1 : 0);
            godHash = godHash * hashPower + (Reverse ? 1 : 0);
            godHash = godHash * hashPower + (int)InterpolationMethod;
            return godHash;
        }
    }
}
