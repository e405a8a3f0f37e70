using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents an 8-bit unsigned integer in which bits 4-7 specify flags and bits 0-3 specify whether the point is
    /// an endpoint, a corner, or a control point in a Bezier curve
    /// </summary>
    public sealed class EmfPlusPathPointType : EmfPlusBasePointType
    {
        /// <summary>
        /// Type of point
        /// </summary>
        private int data;
        /// <summary>
        /// Flags
        /// </summary>
        private EmfPlusPathPointTypeFlags flags;
        /// <summary>
        /// Point type
        /// </summary>
        private EmfPlusPathPointTypeEnum type;
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public int Data
        {
            get { return this.data; }
            set
            {
                // Splits one byte into its halves, so 0x83 gives flags 8 and type 3. Bits above 7
                // stay in data but reach neither field.
                this.data = value;
                this.flags = (EmfPlusPathPointTypeFlags)((value >> 4) & 15);
                this.type = (EmfPlusPathPointTypeEnum)(value & 15);
            }
        }
        /// <summary>
        /// Sets the type.
        /// </summary>
        /// <value>The type.</value>
        public EmfPlusPathPointTypeEnum Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                // Keeps bits 4-7 and clears bits 0-3 and any above 7. A type outside 0-15 would
                // spill into the flag bits, so the type must fit in four bits.
                this.data &= 0xF0;
                this.data |= (byte)value;
            }
        }
        /// <summary>
        /// Sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public EmfPlusPathPointTypeFlags Flags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
                // Keeps only the type nibble before placing the flags in bits 4-7, so data 0x83
                // with flags 2 becomes 0x23. The byte cast drops any flag bits past bit 3 from
                // data.
                this.data &= 0x0F;
                this.data |= (byte)(((int)value) << 4);
            }
        }
    }
}
