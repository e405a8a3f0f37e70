/*
 * Packs a run-length path point entry into one int. Bit 0 marks a Bezier run, bits 2 to 7 hold the
 * run count, and bits 8 to 15 hold a path point type byte.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPathPointTypeRle : EmfPlusBasePointType
    {
        int data;

        public EmfPlusPathPointTypeRle()
        {
        }

        public int Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public bool Bezier
        {
            get { return (this.data & 1) == 1; }
            set
            {
                if (value)
                    this.data |= 1;
                else
                    Data &= 0xFFFE;
            }
        }

        public byte RunCount
        {
            // Six bits give run counts from 0 to 63.
            get { return (byte)((this.data & 252) >> 2); }
            set
            {
                // Example: 5 shifts to 20 (0x14). 70 shifts to 280, which masks to 24 and reads
                // back as 6.
                int i = (int)value;
                i <<= 2;
                Data &= ~252;
                i &= 252;
                Data |= i;
            }
        }

        public EmfPlusPathPointType PointType
        {
            get
            {
                // Builds a new EmfPlusPathPointType on each call, so changing the returned object
                // does not change Data.
                var i = ((int)this.data >> 8) & 255;
                EmfPlusPathPointType pt = new EmfPlusPathPointType();
                EmfPlusPathPointTypeFlags ppf = (EmfPlusPathPointTypeFlags)((i >> 4) & 15);
                EmfPlusPathPointTypeEnum pte = (EmfPlusPathPointTypeEnum)(i & 15);
                pt.Type = pte;
                pt.Flags = ppf;
                return pt;
            }
            set
            {
                int i = (int)value.Flags;
                i <<= 4;
                i |= (int)value.Type;
                // Example: Flags 2 and Type 1 give 0x21, which shifts to 0x2100.
                i <<= 8;
                this.Data &= 0x7FFF00FF;
                this.Data |= (int)i;
            }
        }
    }
}
