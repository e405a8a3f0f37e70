using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Defines options for PDF conversion.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class PdfOptions : ValueObject
    {
        /// <summary>
        /// Convert Options for Pdf
        /// </summary>
        public PdfOptions()
        {
            // Zoom starts at 100, the same default as PresentationQuavaLioptions.
            Zoom = 100;
            // Each instance gets its own nested option objects, so a new instance never returns
            // null for these three. Changing one instance's nested settings does not touch
            // another's.
            OptimizationOptions = new PdfOptimizationOptions();
            FormattingOptions = new PdfFormattingOptions();
            PdfFormat = PdfFormats.Default;
            DocumentInfo = new PdfDocumentInfo();
        }

        /// <summary>
        /// Gets or sets the output PDF Format.
        /// </summary>
        public PdfFormats PdfFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether PDF/A compliance is removed from the output.
        /// </summary>
        public bool RemovePdfACompliance { get; set; }

        /// <summary>
        /// Gets or sets the inner presentation zoom coefficient. Used to set the quality of the conversion.
        /// </summary>
        public int Zoom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating creation of linearized PDF.
        /// </summary>
        public bool Linearize { get; set; }

        /// <summary>
        /// Gets or sets optimization options to reduce the size of the resulting PDF document
        /// </summary>
        public PdfOptimizationOptions OptimizationOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating convert to grayscale.
        /// </summary>
        public bool Grayscale { get; set; }

        /// <summary>
        /// Gets or sets Options that specify how to render the document as a PDF
        /// </summary>
        public PdfFormattingOptions FormattingOptions { get; set; }

        /// <summary>
        /// Gets or sets the document info.
        /// </summary>
        public PdfDocumentInfo DocumentInfo { get; set; }

        /// <summary>
        /// Provides inherited enumerator for equality components
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return PdfFormat;
            yield return RemovePdfACompliance;
            yield return Zoom;
            yield return Linearize;
            // OptimizationOptions and FormattingOptions are value objects themselves. Equality
            // here therefore depends on their settings, not on whether both sides share one
            // instance.
            yield return OptimizationOptions;
            yield return Grayscale;
            yield return FormattingOptions;
            yield return DocumentInfo;
        }
    }
}
