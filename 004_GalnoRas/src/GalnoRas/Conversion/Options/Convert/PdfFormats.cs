using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Define the possible formats for read and write Pdf.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed partial class PdfFormats : Enumeration
    {
        /// <summary>
        /// Default Formt
        /// </summary>
        public static readonly PdfFormats Default = new PdfFormats("Default", "default pdf format");

        /// <summary>
        /// Pdf 1A Format
        /// </summary>
        public static readonly PdfFormats PdfA_1A = new PdfFormats("PdfA_1A", "Pdf A_1A");

        /// <summary>
        /// Pdf 1B Format
        /// </summary>
        public static readonly PdfFormats PdfA_1B = new PdfFormats("PdfA_1B", "Pdf A_1B");

        /// <summary>
        /// Pdf 2A Format
        /// </summary>
        public static readonly PdfFormats PdfA_2A = new PdfFormats("PdfA_2A", "Pdf A_2A");

        /// <summary>
        /// Pdf 3A Format
        /// </summary>
        public static readonly PdfFormats PdfA_3A = new PdfFormats("PdfA_3A", "Pdf A_3A");

        /// <summary>
        /// Pdf 2B Format
        /// </summary>
        public static readonly PdfFormats PdfA_2B = new PdfFormats("PdfA_2B", "Pdf A_2B");

        /// <summary>
        /// Pdf 2U Format
        /// </summary>
        public static readonly PdfFormats PdfA_2U = new PdfFormats("PdfA_2U", "Pdf A_2U");

        /// <summary>
        /// Pdf 3B Format
        /// </summary>
        public static readonly PdfFormats PdfA_3B = new PdfFormats("PdfA_3B", "Pdf A_3B");

        /// <summary>
        /// Pdf 3U Format
        /// </summary>
        public static readonly PdfFormats PdfA_3U = new PdfFormats("PdfA_3U", "Pdf A_3U");

        /// <summary>
        /// Pdf Format 1.3
        /// </summary>
        public static readonly PdfFormats v1_3 = new PdfFormats("v1_3", "Pdf 1.3");

        /// <summary>
        /// Pdf Format 1.4
        /// </summary>
        public static readonly PdfFormats v1_4 = new PdfFormats("v1_4", "Pdf 1.4");

        /// <summary>
        /// Pdf Format 1.5
        /// </summary>
        public static readonly PdfFormats v1_5 = new PdfFormats("v1_5", "Pdf 1.5");

        /// <summary>
        /// Pdf Format 1.6
        /// </summary>
        public static readonly PdfFormats v1_6 = new PdfFormats("v1_6", "Pdf 1.6");

        /// <summary>
        /// Pdf Format 1.7
        /// </summary>
        public static readonly PdfFormats v1_7 = new PdfFormats("v1_7", "Pdf 1.7");

        /// <summary>
        /// Pdf X_1A Format
        /// </summary>
        public static readonly PdfFormats PdfX_1A = new PdfFormats("PdfX_1A", "Pdf X_1A");

        /// <summary>
        /// Pdf X_3 Format
        /// </summary>
        public static readonly PdfFormats PdfX_3 = new PdfFormats("PdfX_3", "Pdf X_3");

        /// <summary>
        /// Pdf UA_1 Format
        /// </summary>
        public static readonly PdfFormats PdfUA_1 = new PdfFormats("PdfUA_1", "Pdf UA_1");
    }
}
