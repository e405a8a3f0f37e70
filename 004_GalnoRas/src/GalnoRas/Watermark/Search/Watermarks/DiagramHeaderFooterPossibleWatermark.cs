using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents.Diagram;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents an Diagram header-footer possible watermark.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHeaderFooterPossibleWatermark : PossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// Only the key is stored. The text lives in the content's HeaderFooter slot for that key,
        /// so reads and writes always reach the current value.
        /// </summary>
        internal DiagramHeaderFooterPossibleWatermark(DiagramContent page, DiagramHeaderFooterKey position)
        {
            this.diagramContent = page;
            this.position = position;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override GalnoRas.Watermark.Contents.ContentPart Parent
        {
            get
            {
                return diagramContent;
            }
        }

        /// <summary>
        /// Gets the width of this PossibleWatermark.
        /// </summary>
        public override double Width
        {
            get
            {
                // Header and footer text has no tracked geometry. Width, height, X, Y and rotation
                // are all reported as zero.
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the height of this PossibleWatermark.
        /// </summary>
        public override double Height
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the X coordinate of this PossibleWatermark.
        /// </summary>
        public override double X
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of this PossibleWatermark.
        /// </summary>
        public override double Y
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets an angle of rotation for the watermark.
        /// </summary>
        public override double RotateAngle
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this PossibleWatermark.
        /// </summary>
        public override string Text
        {
            get
            {
                // Reads and writes go straight to the slot for this key. Nothing is cached on this
                // object.
                return diagramContent.HeaderFooter[position];
            }
            set
            {
                diagramContent.HeaderFooter[position] = value;
            }
        }

        /// <summary>
        /// Gets the unit of measurement used for the possible watermark's values.
        /// </summary>
        public override UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                // Point is reported for consistency, although every geometric value here is zero.
                return UnitOfMeasurement.Point;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Detach()
        {
            // Detach writes an empty string into the slot for this key. It does not remove the key
            // itself.
            diagramContent.HeaderFooter[position] = string.Empty;
        }

        #endregion

        #region Private Fields

        private readonly DiagramContent diagramContent;
        private readonly DiagramHeaderFooterKey position;

        #endregion
    }
}
