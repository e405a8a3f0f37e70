/*
 * Holds the fields of a linear gradient brush: flags, start and end colours as raw ints, a
 * bounding rectangle, a wrap mode and an optional-data object. Every property is a plain field
 * accessor. Nothing here ties OptionalData to BrushDataFlags, so a caller that sets one must keep
 * the other consistent.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusLinearGradientBrushData : EmfPlusBaseBrushData
    {
        private EmfPlusBrushDataFlags brushDataFlags;
        private int endArgb32Color;
        /// <summary>
        /// Null until assigned, so readers must handle a brush that has no optional data.
        /// </summary>
        private EmfPlusLinearGradientBrushOptionalData optionalData;
        private RectangleF rectF;
        private int startArgb32Color;
        private EmfPlusWrapMode wrapMode;

        public EmfPlusLinearGradientBrushData()
        {
        }

        public EmfPlusBrushDataFlags BrushDataFlags
        {
            get { return this.brushDataFlags; }
            set { this.brushDataFlags = value; }
        }

        public int EndArgb32Color
        {
            get { return this.endArgb32Color; }
            set { this.endArgb32Color = value; }
        }

        public EmfPlusLinearGradientBrushOptionalData OptionalData
        {
            get { return this.optionalData; }
            set { this.optionalData = value; }
        }

        public RectangleF RectF
        {
            get { return this.rectF; }
            set { this.rectF = value; }
        }

        public int StartArgb32Color
        {
            get { return this.startArgb32Color; }
            set { this.startArgb32Color = value; }
        }

        public EmfPlusWrapMode WrapMode
        {
            get { return this.wrapMode; }
            set { this.wrapMode = value; }
        }
    }
}
