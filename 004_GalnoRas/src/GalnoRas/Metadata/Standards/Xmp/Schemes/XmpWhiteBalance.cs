namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Describes a durable list of values that correspond to the XMP <c>exif:whiteBalance</c> property.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpWhiteBalance : XmpClosedChoice<string>
    {
        /// <summary>
        /// Gets the <c>As Shot</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance AsShot => new XmpWhiteBalance("As Shot");

        /// <summary>
        /// Gets the <c>Auto</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Auto => new XmpWhiteBalance("Auto");

        /// <summary>
        /// Gets the <c>Cloudy</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Cloudy => new XmpWhiteBalance("Cloudy");

        /// <summary>
        /// Gets the <c>Custom</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Custom => new XmpWhiteBalance("Custom");

        /// <summary>
        /// Gets the <c>Daylight</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Daylight => new XmpWhiteBalance("Daylight");

        /// <summary>
        /// Gets the <c>Flash</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Flash => new XmpWhiteBalance("Flash");

        /// <summary>
        /// Gets the <c>Fluorescent</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Fluorescent => new XmpWhiteBalance("Fluorescent");

        /// <summary>
        /// Gets the <c>Shade</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Shade => new XmpWhiteBalance("Shade");

        /// <summary>
        /// Gets the <c>Tungsten</c> whiteBalance.
        /// </summary>
        public static XmpWhiteBalance Tungsten => new XmpWhiteBalance("Tungsten");
    }
}
