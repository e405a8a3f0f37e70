using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Record that defineds a base EmfPlus brush object.
    /// </summary>
    public sealed class EmfPlusBrush : EmfPlusGraphicsObjectType
    {
        /// <summary>
        /// Gets or sets type of Brush.
        /// </summary>
        public EmfPlusBrushType Type { get; set; }

        /// <summary>
        /// Gets or sets the brush's data.
        /// </summary>
        public EmfPlusBaseBrushData BrushData { get; set; }
    }
}
