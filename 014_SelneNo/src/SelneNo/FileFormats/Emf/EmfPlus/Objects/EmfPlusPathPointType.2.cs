/*
 * Packs a path point type into Data, with the low four bits as Type and bits 4 to 7 as Flags, and
 * caches both parts. Every setter updates Data and the matching cache together.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPathPointType : EmfPlusBasePointType
    {
        int data;
        EmfPlusPathPointTypeFlags flags;
        EmfPlusPathPointTypeEnum type;
        
        public EmfPlusPathPointType()
        {
        }

        public int Data
        {
            get { return this.data; }
            set
            {
                this.data = value;
                // Example: Data = 0x83 gives Flags 8 and Type 3.
                this.flags = (EmfPlusPathPointTypeFlags)((value >> 4) & 15);
                this.type = (EmfPlusPathPointTypeEnum)(value & 15);
            }
        }

        public EmfPlusPathPointTypeEnum Type
        {
            get { return this.type; }
            set
            {
                this.type = value;
                // Masking with 240 keeps the flag bits and clears the old type before the new type
                // is ORed in.
                this.data &= 240;
                this.data |= (byte)value;
            }
        }

        public EmfPlusPathPointTypeFlags Flags
        {
            get { return this.flags; }
            set
            {
                this.flags = value;
                this.data &= 15;
                this.data |= (byte)((int)value << 4);
            }
        }
    }
}
