using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines page layout options for PDF document conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public partial class PdfPageLayout : Enumeration
    {
        /// <summary>
        /// No layout was specified
        /// </summary>
        public static readonly PdfPageLayout Default = new PdfPageLayout(@"default", @"Default layout");

        /// <summary>
        /// Display one page at a time
        /// </summary>
        public static readonly PdfPageLayout SinglePage = new PdfPageLayout(@"singlePage", @"Single page");

        /// <summary>
        /// Display the pages in one column
        /// </summary>
        public static readonly PdfPageLayout OneColumn = new PdfPageLayout(@"oneColumn", @"Display pages in one columns");

        /// <summary>
        /// Display the pages in two columns, with odd- numbered pages on the left(viewer default)
        /// </summary>
        public static readonly PdfPageLayout TwoColumnLeft = new PdfPageLayout(@"twoColumnLeft", @"Display pages in two columns, with odd-numbered pages on the left");

        /// <summary>
        /// Display the pages in two columns, with odd-numbered pages on the right
        /// </summary>
        public static readonly PdfPageLayout TwoColumnRight = new PdfPageLayout(@"twoColumnRight", @"Display the pages in two columns, with odd-numbered pages on the right");

        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the left
        /// </summary>
        public static readonly PdfPageLayout TwoPagesLeft = new PdfPageLayout(@"twoPagesLeft", @"Display the pages two at a time, with odd-numbered pages on the left");

        /// <summary>
        /// Display the pages two at a time, with odd-numbered pages on the right
        /// </summary>
        public static readonly PdfPageLayout TwoPagesRight = new PdfPageLayout(@"twoPagesRight", @"Display the pages two at a time, with odd-numbered pages on the right");
    }
}
