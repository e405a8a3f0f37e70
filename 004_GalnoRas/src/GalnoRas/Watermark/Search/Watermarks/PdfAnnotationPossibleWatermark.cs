/*
 * Wraps a PDF annotation as a shape possible watermark, with the annotation's page reported as its
 * parent. The annotation is also stored here so that PdfHyperlinkPossibleWatermark can reach it
 * through GetAnnotation when it removes or rewrites a link action.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a PDF annotation.
    /// </summary>
    [ComVisible(false)]
    public class PdfAnnotationPossibleWatermark : ShapePossibleWatermark<PdfAnnotation>
    {
        #region Constructors

        internal PdfAnnotationPossibleWatermark(PdfAnnotation annotation, PdfAnnotationCollection annotationCollection) : base(annotation, annotationCollection)
        {
            this.SetPdfAnnotation(annotation);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override ContentPart Parent
        {
            get
            {
                return this.GetAnnotation().Page;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// PdfHyperlinkPossibleWatermark.Detach uses this to get the underlying link annotation and
        /// the page whose annotation list it may remove from.
        /// </summary>
        internal PdfAnnotation GetAnnotation()
        {
            return this.annotation;
        }

        #endregion

        #region Private Methods

        private void SetPdfAnnotation(PdfAnnotation annot)
        {
            this.annotation = annot;
        }

        #endregion

        #region Private Fields

        private PdfAnnotation annotation;

        #endregion
    }
}
