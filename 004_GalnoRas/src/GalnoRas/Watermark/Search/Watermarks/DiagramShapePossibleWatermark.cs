using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Diagram;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents an Diagram shape possible watermark.
    /// </summary>
    [ComVisible(false)]
    public class DiagramShapePossibleWatermark : ShapePossibleWatermark<DiagramShape>
    {
        #region Constructors

        /// <summary>
        /// The shape is held here as well as passed to the base so that Parent can reach the page
        /// it belongs to.
        /// </summary>
        internal DiagramShapePossibleWatermark(DiagramShape shape, DiagramShapeCollection shapeCollection) : base(shape, shapeCollection)
        {
            this.shape = shape;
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
                // Parent is the page that owns the shape, not the shape collection passed to the
                // base.
                return this.shape.Page;
            }
        }

        #endregion

        #region Private Fields

        private readonly DiagramShape shape;

        #endregion
    }
}
