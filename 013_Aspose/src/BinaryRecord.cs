/*
 * Extends a header parsed from a byte array with four unsigned 32-bit values read from offsets
 * 108, 112, 116 and 120 and held as longs. Each value has a reader named after a mask and a writer
 * named Index, Size, Checksum or Flags, and CopyFields moves all four between instances through
 * those pairs.
 */
using System;

internal sealed class BinaryRecord : BitmapHeader
    {
        private long index;
        private long size;
        private long checksum;
        private long flags;

        internal BinaryRecord()
        {
        }

        internal BinaryRecord(byte[] data)
            : base(data)
        {
            // The four fields end at byte 123, so only buffers of at least 124 bytes carry them;
            // shorter ones leave all four at zero.
            if (data.Length >= 124)
            {
                // ToUInt32 uses machine byte order, and the unsigned result widens into long
                // without sign, so each field lies in 0..4294967295.
                this.index = BitConverter.ToUInt32(data, 108);
                this.size = BitConverter.ToUInt32(data, 112);
                this.checksum = BitConverter.ToUInt32(data, 116);
                this.flags = BitConverter.ToUInt32(data, 120);
            }
        }

        /// <summary>
        /// Readers and writers pair as RedMask/Index, GreenMask/Size, BlueMask/Checksum and
        /// AlphaMask/Flags.
        /// </summary>
        public long RedMask()
        {
            return this.index;
        }

        public void Index(long value)
        {
            this.index = value;
        }

        public long GreenMask()
        {
            return this.size;
        }

        public void Size(long value)
        {
            this.size = value;
        }

        public long BlueMask()
        {
            return this.checksum;
        }

        public void Checksum(long value)
        {
            this.checksum = value;
        }

        public long AlphaMask()
        {
            return this.flags;
        }

        public void Flags(long value)
        {
            this.flags = value;
        }

        /// <summary>
        /// Only these four fields are copied; state held by the base header is left untouched.
        /// </summary>
        internal static void CopyFields(BinaryRecord source, BinaryRecord target)
        {
            target.Index(source.RedMask());
            target.Size(source.GreenMask());
            target.Checksum(source.BlueMask());
            target.Flags(source.AlphaMask());
        }
    }
