using System.Drawing;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    public class TextShadow : SignatureExtension
    {
        /// <summary>
        ///     Gets or sets the Shadow Distance
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        ///     Gets or sets the Shadow Angle
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        ///     Gets or sets the Shadow Color
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        ///     Gets or sets the Shadow Transparency
        /// </summary>
        public double Transparency { get; set; }

        /// <summary>
        ///     Gets or sets the Shadow Blur
        /// </summary>
        public double Blur { get; set; }

        /// <summary>
        /// Color defaults to black instead of Color.Empty. Distance 1 and Blur 4 are non-zero, so a
        /// new shadow is not all zeros.
        /// </summary>
        public TextShadow()
        {
            Distance = 1;
            Angle = 0;
            Color = Color.Black;
            Transparency = 0;
            Blur = 4;
        }
    }
}
