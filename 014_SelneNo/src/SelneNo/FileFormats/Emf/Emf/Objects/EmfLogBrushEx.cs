using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The EMFLogBrushEx Object specifies a brush with pattern, tiling, gradient or value information.
    /// </summary>
    public sealed class EmfLogBrushEx
        : EmfObject
    {
        /// <summary>
        /// The enum value defines the brush style
        /// </summary>
        private WmfBrushStyle brushStyle;
        /// <summary>
        /// A signed integer  that defines the RGB color value for the brush color, or one of the special color values which are described in the SelneNo.FileFormats.Wmf.Records.WmfCreateBrushIndirect.Color property
        /// </summary>
        private int argb32ColorRef; // colorref
        /// <summary>
        /// An EmfHatchStyle enumeration value that defines the orientation of lines used to create a hatch pattern,
        ///  a pattern composed of evenly spaced parallel horizontal lines, vertical lines, or diagonal lines.
        /// </summary>
        private EmfHatchStyle brushHatch;


        /// <summary>
        /// Gets or sets the SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle, an unsigned integer that defines the brush style.
        /// </summary>
        public WmfBrushStyle BrushStyle
        {
            get
            {
                return this.brushStyle;
            }

            set
            {
                this.brushStyle = value;
            }
        }

        /// <summary>
        ///  A signed integer  that defines the RGB color value for the brush color,
        ///  or one of the special color values which are described in the SelneNo.FileFormats.Wmf.Records.WmfCreateBrushIndirect.Color property
        /// </summary>
        public int Argb32ColorRef
        {
            get
            {
                return this.argb32ColorRef;
            }

            set
            {
                // This is signed storage of a COLORREF-style value. A colour with the top bit set
                // reads back negative, so cast to uint before splitting it into bytes.
                this.argb32ColorRef = value;
            }
        }

        /// <summary>
        /// Gets or sets the EmfHatchStyle, an unsigned integer that defines the orientation of lines used to create a hatch pattern,
        ///  a pattern composed of evenly spaced parallel horizontal lines, vertical lines, or diagonal lines.
        /// </summary>
        public EmfHatchStyle BrushHatch
        {
            get
            {
                return this.brushHatch;
            }

            set
            {
                // BrushHatch is stored whatever BrushStyle is. Nothing here ties the hatch to a
                // hatched style.
                this.brushHatch = value;
            }
        }

        /// <summary>
        /// The cast requires base.DeepClone to return an EmfLogBrushEx; any other runtime type
        /// throws InvalidCastException. The declared return type stays MetaObject, so callers still
        /// cast.
        /// </summary>
        internal override MetaObject DeepClone()
        {
            return (EmfLogBrushEx)base.DeepClone();
        }
    }
}
