using System;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Interface for PDF recognition mode
    /// </summary>
    public interface IPdfRecognitionModeOptions
    {

        /// <summary>
        /// Gets or sets pdf recognition mode.
        /// </summary>
        PdfRecognitionMode PdfRecognitionMode { get; set; }
    }
}
