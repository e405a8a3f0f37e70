/*
 * Packs bit codes most significant bit first into a 32-bit buffer and writes them out through the
 * BigEndianStreamWriter. WriteBits fills the buffer from the top, and EmitBytes drains it one byte
 * at a time. Any byte after 0xFF carries only seven data bits below a zero top bit, which is the
 * JPEG-LS bit stuffing. Flush ends the stream, and WriteBlocks must run before WriteBytes forwards
 * blocks.
 */
namespace SelneNo
{
    internal sealed class BitWriter : IByteSink
    {
        /// <summary>
        /// The encode buffer
        /// </summary>
        private uint _encodeBuffer;

        /// <summary>
        /// Unused low bits of the buffer; negative inside WriteBits on overflow, and above 32 after
        /// a partly filled byte is emitted.
        /// </summary>
        private int _freeBits;
        /// <summary>
        /// Set when the last byte written was 0xFF.
        /// </summary>
        private bool _start;
        private BigEndianStreamWriter _output;
        private int _encodedBytes;
        private IBlockWriter[] _decoders;

        public BitWriter(BigEndianStreamWriter output)
        {
            this._output = output;
            this._freeBits = 32;
            this._encodeBuffer = 0;
            this._start = false;
            this._encodedBytes = 0;
        }

        public void WriteBlocks(IBlockWriter[] decoders)
        {
            this._decoders = decoders;
        }
        public void WriteBytes(int componentIndex, byte[] bytes, int index, int length, int pitch)
        {
            this._decoders[componentIndex].WriteBlock(bytes, index, length, pitch);
        }

        public void DiscardBytes(int componentIndex, byte[] bytes, int index, int length, int pitch)
        {
        }

        /// <summary>
        /// Emits remaining bits and flushes the buffer.
        /// </summary>
        public void Flush()
        {
            this.EmitBytes();

            if (this._start)
            {
                this.WriteBits(0, (this._freeBits - 1) % 8);
            }
            else
            {
                this.WriteBits(0, this._freeBits % 8);
            }

            this.EmitBytes();
        }

        public void WriteOnes(int bitCount)
        {
            this.WriteBits((1 << bitCount) - 1, bitCount);
        }

        public void WriteBits(int code, int bitCount)
        {
            this._freeBits -= bitCount;

            if (this._freeBits >= 0)
            {
                this._encodeBuffer |= (uint) (code << this._freeBits);
                return;
            }

            // Overflow, e.g. 3 free bits and a 10-bit code: freeBits is -7, the top 3 bits go in
            // now and the low 7 go in after emitting.
            this._encodeBuffer |= (uint) (code >>> -this._freeBits);
            this.EmitBytes();

            //insert remaining bits to the buffer
            if (this._freeBits < 0)
            {
                // Stuffed bytes free only seven bits each, so one emit can leave freeBits
                // negative.
                this._encodeBuffer |= (uint) (code >>> -this._freeBits);
                this.EmitBytes();
            }

            this._encodeBuffer |= (uint) (code << this._freeBits);
        }

        public void EmitBytes()
        {
            for (int i = 0; i < 4; i++)
            {
                if (this._freeBits >= 32)
                {
                    break;
                }

                byte b;
                if (this._start)
                {
                    b = (byte) (this._encodeBuffer >> 25);
                    this._output.WriteByte(b);

                    this._encodeBuffer <<= 7;
                    this._freeBits += 7;
                }
                else
                {
                    b = (byte) (this._encodeBuffer >> 24);
                    this._output.WriteByte(b);

                    this._encodeBuffer <<= 8;
                    this._freeBits += 8;
                }

                this._start = b == byte.MaxValue;
                this._encodedBytes += 1;
            }
        }

        public int GetBytesWritten()
        {
            // Adds whole bytes still buffered: 13 free bits leave 19 pending bits, counted as 2.
            return this._encodedBytes + (32 - this._freeBits) / 8;
        }
    }
}
