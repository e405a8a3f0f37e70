using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.System.IO;
using SelneNo.Internal.Bunch.Bytes;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents an EMF+ Set Anti Aliasing Mode record.
    /// </summary>
    public sealed class EmfPlusSetAntiAliasMode : EmfPlusPropertyRecordType
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating smoothing mode which specifies whether smoothing (antialiasing) is applied to lines and curves and the edges of filled areas.
        /// </summary>
        public EmfPlusSmoothingMode SmoothingMode
        {
            // Bits 1 to 7 hold the mode and bit 0 holds the anti-aliasing flag. For example, Flags
            // 0x05 gives mode 2 with anti-aliasing on.
            get => (EmfPlusSmoothingMode)((this.Flags & 0xFE) >> 1);
            set
            {
                // Only bits 1 to 7 are cleared, so AntiAliasing in bit 0 keeps its value.
                Flags &= ~0xFE;
                // A mode above 127 loses its top bit in the byte cast. Mode 3 is stored as 0x06.
                Flags |= (byte)((byte)value << 1);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether anti-aliasing is applied to polgons, curves and text
        /// </summary>
        public Boolean AntiAliasing
        {
            get => GetBit(0);
            set => SetBit(0, value);
        }

        #endregion
    }
}
