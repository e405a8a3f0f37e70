 using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents special file type information for the PDF format.
    /// </summary>
    [ComVisible(false)]
    public class PdfTypePackage : FileTypePackage
    {
        /// <summary>
        /// The MIME type is fixed to "application/pdf". The version is stored under "PdfVersion",
        /// the key the Version getter reads.
        /// </summary>
        internal PdfTypePackage(string pdfVersion, string mimeType)
            : base(FileFormat.Pdf, "application/pdf", mimeType)
        {
            SetPdfVersionProperty(pdfVersion);
        }

        /// <summary>
        /// Gets the PDF version.
        /// </summary>
        public string Version
        {
            get { return GetValue("PdfVersion").ToClass<string>(); }
        }

        private void SetPdfVersionProperty(string value)
        {
            SetValue("PdfVersion", value);
        }
    }
}
