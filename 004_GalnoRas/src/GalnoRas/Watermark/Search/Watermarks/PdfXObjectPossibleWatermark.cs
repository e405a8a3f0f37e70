using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a shape but not supported shapes.
    /// </summary>
    [ComVisible(false)]
    public class PdfXObjectPossibleWatermark : ShapePossibleWatermark<PdfXObject>
    {
        #region Constructors

        /// <summary>
        /// The XObject is held here as well as passed to the base so that Parent can reach its
        /// page.
        /// </summary>
        internal PdfXObjectPossibleWatermark(PdfXObject xObject, PdfXObjectCollection xObjectCollection) : base(xObject, xObjectCollection)
        {
            this.xObject = xObject;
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
                // Parent is the page that holds the XObject, not the XObject collection.
                return this.xObject.Page;
            }
        }

        #endregion

        #region Private Fields

        private readonly PdfXObject xObject;

        #endregion
    }
}
