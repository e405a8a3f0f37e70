using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides properties and methods for specifying options to convert jpeg images.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public sealed class JpegOptions : ValueObject
    {
        /// <summary>
        /// A fresh instance means quality 100, YCbCr colour and baseline compression.
        /// </summary>
        private int quality;
        private JpgColorModes colorMode;
        private JpgCompressionMethods compression;

        /// <summary>
        /// Initializes a new instance of the <see cref="JpegOptions"/> class.
        /// </summary>
        public JpegOptions()
        {
            this.Quality = 100;
            this.ColorMode = JpgColorModes.YCbCr;
            this.Compression = JpgCompressionMethods.Baseline;
        }

        /// <summary>
        /// The quality from 1 to 100%.
        /// </summary>
        public int Quality
        {
            get
            {
                return this.quality;
            }

            // The value is stored as given with no clamping, so 0, 150 or a negative number is
            // kept unchanged despite the 1 to 100 range in the summary.
            set
            {
                this.quality = value;
            }
        }

        /// <summary>
        /// Image output color mode.
        /// </summary>
        public JpgColorModes ColorMode
        {
            get
            {
                return this.colorMode;
            }

            set
            {
                this.colorMode = value;
            }
        }

        /// <summary>
        /// Image output compression method.
        /// </summary>
        public JpgCompressionMethods Compression
        {
            get
            {
                return this.compression;
            }

            set
            {
                this.compression = value;
            }
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // All three settings are compared, so JPEG options created separately with the same
            // values compare as equal.
            yield return this.Quality;
            yield return this.ColorMode;
            yield return this.Compression;
        }
    }
}
