/*
 * Base for EMF+ clipping records that keeps a four-bit combine mode in bits 8 to 11 of the
 * inherited Flags.
 */
using SelneNo.Extensions;
using SelneNo.Internal.Bitworks;
using System;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    public abstract class EmfPlusClippingRecordType : EmfPlusRecord
    {
        internal byte GetCombineMode()
        {
            // For example, Flags 0x0312 masks to 0x300 and shifts down to give 3.
            return (byte)((Flags & 0xF00) >> 8);
        }

        internal void SetCombineMode(byte value)
        {
            // Only the low four bits of value are kept, so 0x13 stores 3; the two steps below
            // clear the old mode without touching the other Flags bits.
            short temp = (short)((value & 0xF) << 8);
            Flags = (short)(Flags & ~0xF00);
            Flags = (short)(Flags | temp);
        }
    }
}
