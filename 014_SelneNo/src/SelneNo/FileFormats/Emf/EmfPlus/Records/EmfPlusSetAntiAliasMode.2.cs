using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies whether rasterization for a
    /// previewed document can be performed using anti-aliasing.
    /// </summary>
    public sealed class EmfPlusSetAntiAliasMode : EmfPlusPropertyRecordType
    {
        /// <summary>
        /// Both properties below share the single flag word of the source record.
        /// </summary>
        public EmfPlusSetAntiAliasMode(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets or sets smoothing mode, in which images will be rendered.
        /// </summary>
        public EmfPlusSmoothingMode SmoothingMode
        {
            get
            {
                // Bits 1 to 7 hold the mode. For example, Flags 0x0009 masks to 0x08 and shifts to
                // mode 4.
                return (EmfPlusSmoothingMode)(byte)((this.Flags & 0xFE) >> 1);
            }
            set
            {
                // Bit 0, the antialiasing flag, is outside the 0xFE mask and survives the change.
                this.Flags = (short)(this.Flags & ~0xFE);
                // The byte cast drops bit 7 of the value, so only modes 0 to 127 are stored
                // intact.
                this.Flags = (short)(this.Flags | (byte)((byte)value << 1));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether specifies antialiasing for
        /// rasterizing the previewed document.
        /// </summary>
        public bool AntiAliasing
        {
            get
            {
                return dmna(0);
            }
            set
            {
                // Writes bit position 0 only, which leaves the smoothing mode bits unchanged.
                dmnc(0, value);
            }
        }
    }
}
