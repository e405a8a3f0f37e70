/*
 * Specializes ByteSource2 with fixed sizes: 8 bits per sample, per pixel and per channel, and a
 * maximum bit length of 20. The four constructors pass their arguments straight to the base.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal sealed class PackedBuffer : ByteSource2
    {
        public PackedBuffer(byte[] data) : base(data)
        {
        }

        public PackedBuffer(ByteBuffer buffer) : base(buffer)
        {
        }

        public PackedBuffer(byte[] data, int offset) : base(data, offset)
        {
        }

        public PackedBuffer(byte[] data, int offset, int length) : base(data, offset, length)
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected internal override byte BitsPerSample()
        {
            return 8;
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected internal override byte BitsPerPixel()
        {
            return 8;
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected internal override byte BitsPerChannel()
        {
            return 8;
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected internal override byte MaxBitLength()
        {
            return 20;
        }

        /// <summary>
        /// The offset, length and index conversions all return mqx of the value cast to long, so
        /// all three map values through one identical rule.
        /// </summary>
        internal override long QuavaLioffset(long value)
        {
            return (long)mqx(value);
        }

        internal override long ConvertLength(long value)
        {
            return (long)mqx(value);
        }

        internal override long ConvertIndex(long value)
        {
            return (long)mqx(value);
        }
    }
