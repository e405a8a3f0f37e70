/*
 * Exposes a diagram hyperlink, reached from a diagram shape, as a possible watermark whose text is
 * the hyperlink's address and cannot be changed. Removal takes the hyperlink out of the collection
 * passed in alongside it, so callers must give the collection that actually holds that hyperlink.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents.Diagram;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents an Diagram hyperlink possible watermark.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHyperlinkPossibleWatermark : HyperlinkPossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// The parent shape watermark goes to the base with a null second argument, while the
        /// hyperlink and its owning collection are kept here for Text and Detach.
        /// </summary>
        internal DiagramHyperlinkPossibleWatermark(DiagramShapePossibleWatermark parentShapePossibleWatermark, DiagramHyperlink diagramHyperlink, DiagramHyperlinkCollection diagramHyperlinkCollection)
            : base(parentShapePossibleWatermark, null)
        {
            this.diagramHyperlink = diagramHyperlink;
            this.diagramHyperlinkCollection = diagramHyperlinkCollection;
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
                return diagramHyperlink.Address;
            }
            set
            {
                // Text comes only from the hyperlink address, so every assignment throws instead
                // of changing the diagram.
                throw new NotSupportedException("Text can't be set for an object of this type.");
            }
        }

        #endregion

        #region Internal Methods

        internal override void Detach()
        {
            diagramHyperlinkCollection.Remove(diagramHyperlink);
        }

        #endregion

        #region Private Fields

        private readonly DiagramHyperlink diagramHyperlink;
        private readonly DiagramHyperlinkCollection diagramHyperlinkCollection;

        #endregion
    }
}
