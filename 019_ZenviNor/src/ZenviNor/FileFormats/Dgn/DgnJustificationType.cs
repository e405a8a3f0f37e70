using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Dgn
{
    /// <summary>
    /// Justifications for text nodes
    /// </summary>
    [ComVisible(false)]
    public enum DgnJustificationType
    {
        /// <summary>
        /// The left top
        /// </summary>
        LeftTop = 0x00,
        /// <summary>
        /// The left center
        /// </summary>
        LeftCenter = 0x01,
        /// <summary>
        /// The left bottom
        /// </summary>
        LeftBottom = 0x02,
        /// <summary>
        /// The left margin top
        /// </summary>
        LeftMarginTop = 0x03,
        /// <summary>
        /// The left margin center
        /// </summary>
        LeftMarginCenter = 0x04,
        /// <summary>
        /// The left margin bottom
        /// </summary>
        LeftMarginBottom = 0x05,
        /// <summary>
        /// The center top
        /// </summary>
        CenterTop = 0x06,
        /// <summary>
        /// The center center
        /// </summary>
        CenterCenter = 0x07,
        /// <summary>
        /// The center bottom
        /// </summary>
        CenterBottom = 0x08,
        /// <summary>
        /// The right margin top
        /// </summary>
        RightMarginTop = 0x09,
        /// <summary>
        /// The right margin center
        /// </summary>
        RightMarginCenter = 0x0A,
        /// <summary>
        /// The right margin bottom
        /// </summary>
        RightMarginBottom = 0x0B,
        /// <summary>
        /// The right top
        /// </summary>
        RightTop = 0x0C,
        /// <summary>
        /// The right center
        /// </summary>
        RightCenter = 0x0D,
        /// <summary>
        /// The right bottom
        /// </summary>
        RightBottom = 0x0E
    }
}
