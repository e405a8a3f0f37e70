using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Records.Constants;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    ///     <para><see cref="EmfPlusPathPointTypeRle">[MS-EMFPLUS] 2.2.2.28 EmfPlusPathPointTypeRLE Object</see></para>
    /// <para>
    /// <a href="[MS-EMFPLUS].pdf#page=77">[MS-EMFPLUS].pdf, page 77:
    /// <b>2.2.2.28 <see cref="EmfPlusPathPointTypeRle">EmfPlusPathPointTypeRLE Object</see></b></a></para>
    ///     <para>The <see cref="EmfPlusPathPointTypeRle">EmfPlusPathPointTypeRLE Object</see> is overloaded to 
    /// specify path point types and run length values.</para>
    /// </summary>
    public sealed class EmfPlusPathPointTypeRle : EmfPlusBasePointType
    {
        /// <summary>
        /// Packed layout: bit 0 is the Bezier flag, bits 2-7 hold the run count and bits 8-15 hold
        /// the point type byte.
        /// </summary>
        private int m_data;

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public int Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the points are on a Bezier curve.
        /// </summary>
        /// <value><c>true</c> if the points are on a Bezier curve; otherwise, <c>false</c>.</value>
        public bool Bezier
        {
            get
            {
                return (m_data & 0x1) == 0x1;
            }
            set
            {
                if (value)
                {
                    m_data |= 0x1;
                }
                else
                {
                    Data &= 0xFFFE;
                }
            }
        }

        /// <summary>
        /// Gets or sets the run count.
        /// </summary>
        /// <value>The run count.</value>
        public byte RunCount
        {
            get
            {
                // Run count is six bits wide, so it reads back as 0 to 63.
                return (byte)((m_data & 0xFC) >> 2);
            }
            set
            {
                int val = value;
                int range = 0xFC;
                val <<= 2;
                // Clears the old run count first, so its bits don't merge with the new value in
                // the OR below.
                m_data &= ~range;
                // Keeps counts above 63 out of the point type byte; for example, 70 shifts to
                // 0x118, masks to 0x18 and reads back as 6.
                val &= range;
                m_data |= val;
            }
        }

        /// <summary>
        /// Gets or sets the type of the point.
        /// </summary>
        /// <value>The type of the point.</value>
        public EmfPlusPathPointType PointType
        {
            get
            {
                // For 0x2105 this gives byte 0x21, so Type 1 and Flags 2; the same value has
                // Bezier set and run count 1.
                var val = (this.m_data >> 8) & (0xFF);
                return new EmfPlusPathPointType
                {
                    Type = (EmfPlusPathPointTypeEnum)(val & 0xF),
                    Flags = (EmfPlusPathPointTypeFlags)((val >> 4) & 0xF)
                };
            }
            set
            {
                var val = (int)value.Flags;
                val <<= 4;
                val |= (int)value.Type;
                val <<= 8;
                // Clears the old point type byte before the new one is ORed in.
                m_data &= 0x7FFF00FF;
                m_data |= val;
            }
        }
    }
}
