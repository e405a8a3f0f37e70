/*
 * Holds the fields of a path gradient brush: flags, wrap mode, a centre colour and point,
 * surrounding colours as raw ints, boundary data and optional data. Every property stores and
 * returns its value directly. Arrays are not copied, and no field is checked against another, such
 * as BrushDataFlags against OptionalData.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPathGradientBrushData : EmfPlusBaseBrushData
    {
        private EmfPlusBrushDataFlags brushDataFlags;
        private EmfPlusWrapMode wrapMode;
        private int centerArgb32Color;
        private PointF centerPointF;
        /// <summary>
        /// Stored by reference, so changing the array after setting it also changes what this brush
        /// returns.
        /// </summary>
        private int[] surroundingArgb32Colors;
        /// <summary>
        /// Typed as EmfPlusBoundaryBase, so an instance of any subclass is accepted.
        /// </summary>
        private EmfPlusBoundaryBase boundaryData;
        private EmfPlusPathGradientBrushOptionalData optionalData;

        public EmfPlusPathGradientBrushData()
        {
        }

        public EmfPlusBrushDataFlags BrushDataFlags
        {
            get { return this.brushDataFlags; }
            set { this.brushDataFlags = value; }
        }

        public EmfPlusWrapMode WrapMode
        {
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }

        public int CenterArgb32Color
        {
            get { return this.centerArgb32Color; }
            set { this.centerArgb32Color = value; }
        }

        public PointF CenterPointF
        {
            get { return this.centerPointF; }
            set { this.centerPointF = value; }
        }

        public int[] SurroundingArgb32Colors
        {
            get { return this.surroundingArgb32Colors; }
            set { this.surroundingArgb32Colors = value; }
        }

        public EmfPlusBoundaryBase BoundaryData
        {
            get { return this.boundaryData; }
            set { this.boundaryData = value; }
        }

        public EmfPlusPathGradientBrushOptionalData OptionalData
        {
            get { return this.optionalData; }
            set { this.optionalData = value; }
        }
    }
}
