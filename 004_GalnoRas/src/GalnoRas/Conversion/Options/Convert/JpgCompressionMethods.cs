using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides options for Image output compression method.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public partial class JpgCompressionMethods : Enumeration
    {
        /// <summary>
        /// Provides option for Baseline compression method.
        /// </summary>
        public static readonly JpgCompressionMethods Baseline = new JpgCompressionMethods(nameof(Baseline).ToLowerInvariant(), "Baseline compression");

        /// <summary>
        /// Provides option for Progressive compression method.
        /// </summary>
        public static readonly JpgCompressionMethods Progressive = new JpgCompressionMethods(nameof(Progressive).ToLowerInvariant(), "Progressive compression");

        /// <summary>
        /// Provides option for Lossless compression method.
        /// </summary>
        public static readonly JpgCompressionMethods Lossless = new JpgCompressionMethods(nameof(Lossless).ToLowerInvariant(), "Lossless compression");

        /// <summary>
        /// Provides option for JpegLs compression method.
        /// </summary>
        public static readonly JpgCompressionMethods JpegLs = new JpgCompressionMethods("jpegLs", "JpegLs compression");
    }
}
