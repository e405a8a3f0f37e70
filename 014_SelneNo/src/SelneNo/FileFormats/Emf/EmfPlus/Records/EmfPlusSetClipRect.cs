using System.Drawing;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.Internal.Bunch.Bytes;
using SelneNo.System.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Clip Rect record. This record performs the same function as the EMF records EMR_SETICMMODE and EMR_SELECTCLIPRGN.
    /// </summary>
    public sealed class EmfPlusSetClipRect : EmfPlusClippingRecordType
    {
        #region Fields

        /// <summary>
        /// RectangleF is a struct, so this is an empty rectangle at the origin until set. ClipRect
        /// returns a copy, so change it by assigning a whole rectangle.
        /// </summary>
        private RectangleF mClipRect;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the clipping operation to use to combine the clipping region with a current clip region.
        /// </summary>
        public EmfPlusCombineMode CombineMode
        {
            // The byte cast drops anything above 255, and the getter accepts any stored value
            // without checking it.
            get => (EmfPlusCombineMode)GetCombineMode();
            set => SetCombineMode((byte)value);
        }

        /// <summary>
        /// Gets or sets the clipping rectangle to apply. The clipping rectangle is in world unit
        /// </summary>
        public RectangleF ClipRect
        {
            get => mClipRect;
            set => mClipRect = value;
        }

        #endregion
    }
}
