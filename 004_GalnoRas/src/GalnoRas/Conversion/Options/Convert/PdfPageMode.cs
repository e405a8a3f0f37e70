using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines page mode options for PDF document conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public partial class PdfPageMode : Enumeration
    {
        /// <summary>
        /// Neither document outline nor thumbnail images visible
        /// </summary>
        public static readonly PdfPageMode UseNone = new PdfPageMode(@"none", @"Don't use any components");

        /// <summary>
        /// Document outline visible
        /// </summary>
        public static readonly PdfPageMode UseOutlines = new PdfPageMode(@"outlines", @"Document outline visible");

        /// <summary>
        /// Thumbnail images visible
        /// </summary>
        public static readonly PdfPageMode UseThumbs = new PdfPageMode(@"thumbs", @"Thumbnail images visible");

        /// <summary>
        /// Full-screen mode, with no menu bar, window controls, or any other window visible.
        /// </summary>
        public static readonly PdfPageMode FullScreen = new PdfPageMode(@"fullscreen", @"Fullscreen");

        /// <summary>
        /// Optional content group panel visible
        /// </summary>
        public static readonly PdfPageMode UseOC = new PdfPageMode(@"oc", @"Optional content group panel visible");

        /// <summary>
        /// Attachments panel visible
        /// </summary>
        public static readonly PdfPageMode UseAttachments = new PdfPageMode(@"attachments", @"Attachments panel visible");
    }
}
