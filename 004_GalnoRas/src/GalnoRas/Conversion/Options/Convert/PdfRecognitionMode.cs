using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines recognition mode options for PDF document conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed partial class PdfRecognitionMode : Enumeration
	{
        /// <summary>
        /// Textbox
        /// </summary>
        public static readonly PdfRecognitionMode Textbox = new PdfRecognitionMode(@"textbox", @"Textbox");

        /// <summary>
        /// Flow
        /// </summary>
        public static readonly PdfRecognitionMode Flow = new PdfRecognitionMode(@"flow", @"Flow");
	}
}
