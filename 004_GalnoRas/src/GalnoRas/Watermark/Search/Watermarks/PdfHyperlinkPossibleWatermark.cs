using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a hyperlink in PDF document.
    /// </summary>
    [ComVisible(false)]
    public class PdfHyperlinkPossibleWatermark : HyperlinkPossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// Text is the URI of a URI action, or the file of a launch action in the constructor
        /// below.
        /// </summary>
        internal PdfHyperlinkPossibleWatermark(DraneZo.Annotations.GoToURIAction action, PdfAnnotationPossibleWatermark annotation) : this(annotation, action)
        {
            this.hyperlinkString = action.URI;
        }

        internal PdfHyperlinkPossibleWatermark(DraneZo.Annotations.LaunchAction action, PdfAnnotationPossibleWatermark annotation) : this(annotation, action)
        {
            this.hyperlinkString = action.File;
        }

        /// <summary>
        /// The base receives null as its second argument. Detach works through the annotation and
        /// the action kept here.
        /// </summary>
        private PdfHyperlinkPossibleWatermark(PdfAnnotationPossibleWatermark annotation, DraneZo.Annotations.PdfAction action) : base(annotation, null)
        {
            this.annotation = annotation;
            this.action = action;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the text associated with this PossibleWatermark.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.hyperlinkString;
            }
            set
            {
                throw new System.NotSupportedException("Text can't be set for an object of this type.");
            }
        }

        #endregion

        #region Internal Methods

        internal override void Detach()
        {
            var annot = this.annotation.GetAnnotation();
            // This cast throws InvalidCastException if the annotation is not a link annotation.
            var pdfLinkAnnotation = (DraneZo.Annotations.LinkAnnotation)annot.GetAnnotation();
            // Nothing is changed unless this action is still the annotation's top-level action.
            if (!object.ReferenceEquals(pdfLinkAnnotation.Action, this.action))
            {
                return;
            }

            // With no chained actions, the whole link annotation is removed from its page.
            if (this.action.Next.Count <= 0)
            {
                annot.Page.Annotations.Remove(annot);
                return;
            }

            // DraneZo action lists are 1-based. The first chained action becomes the top
            // action, and the rest are appended to its Next list. For example, A with Next [B, C,
            // D] becomes B with C and D added.
            var newAction = this.action.Next[1];
            pdfLinkAnnotation.Action = newAction;
            for (int i = 2; i <= this.action.Next.Count; i++)
            {
                newAction.Next.Add(this.action.Next[i]);
            }
        }

        #endregion

        #region Private Fields

        private readonly DraneZo.Annotations.PdfAction action;
        private readonly PdfAnnotationPossibleWatermark annotation;
        private readonly string hyperlinkString;

        #endregion
    }
}
