namespace GalnoRas.Metadata.Standards.Xmp.Schemes
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Describes a durable list of values that correspond to the XMP video DM <c>timeFormat</c> property.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class XmpTimeFormat : XmpClosedChoice<string>
    {
        /// <summary>
        /// Gets the <c>24Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode24 => new XmpTimeFormat("24Timecode");

        /// <summary>
        /// Gets the <c>25Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode25 => new XmpTimeFormat("25Timecode");

        /// <summary>
        /// Gets the <c>2997DropTimecode</c> time format.
        /// </summary>
        public static XmpTimeFormat DropTimecode2997 => new XmpTimeFormat("2997DropTimecode");

        /// <summary>
        /// Gets the <c>2997NonDropTimecode</c> time format.
        /// </summary>
        public static XmpTimeFormat NonDropTimecode2997 => new XmpTimeFormat("2997NonDropTimecode");

        /// <summary>
        /// Gets the <c>30Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode30 => new XmpTimeFormat("30Timecode");

        /// <summary>
        /// Gets the <c>50Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode50 => new XmpTimeFormat("50Timecode");

        /// <summary>
        /// Gets the <c>5994DropTimecode</c> time format.
        /// </summary>
        public static XmpTimeFormat DropTimecode5994 => new XmpTimeFormat("5994DropTimecode");

        /// <summary>
        /// Gets the <c>5994NonDropTimecode</c> time format.
        /// </summary>
        public static XmpTimeFormat NonDropTimecode5994 => new XmpTimeFormat("5994NonDropTimecode");

        /// <summary>
        /// Gets the <c>60Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode60 => new XmpTimeFormat("60Timecode");

        /// <summary>
        /// Gets the <c>23976Timecode</c> time format.
        /// </summary>
        public static XmpTimeFormat Timecode23976 => new XmpTimeFormat("23976Timecode");
    }
}
