/*
 * Collects the settings for a dithering pass: the method, an output bit depth limited to 1, 4 or
 * 8, and an optional custom palette.
 */
using System;

namespace SelneNo.Dithering
{
    public class DitheringMode
    {
        private DitheringMethod ditheringMethod;
        private IColorPalette palette;
        /// <summary>
        /// Starts at 1 bit, so an instance whose Bits is never set uses a 1-bit depth.
        /// </summary>
        private int _bits = 1;

        public DitheringMode()
        {
        }

        public DitheringMethod Method
        {
            get
            {
                return this.ditheringMethod;
            }
            set
            {
                this.ditheringMethod = value;
            }
        }

        public int Bits
        {
            get
            {
                return this._bits;
            }
            set
            {
                // Any other value throws NotSupportedException before the field is written, so the
                // previous depth is kept; for example, setting 2 on a new instance leaves Bits at
                // 1.
                switch (value)
                {
                    case 1:
                    case 4:
                    case 8:
                        this._bits = value;
                        return;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public IColorPalette CustomPalette
        {
            get
            {
                return this.palette;
            }
            set
            {
                this.palette = value;
            }
        }
    }
}
