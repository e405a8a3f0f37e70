/*
 * Computes a SHA-1 digest incrementally. Bytes collect in a four-byte buffer until they form a
 * big-endian word, and words collect in words[0..15]. Each full 16-word block is compressed by
 * ProcessBlock into the chaining values h0 to h4. WriteHash runs Finish, which appends the 0x80
 * marker, zero padding and the 64-bit bit length, then writes the five chaining values and resets,
 * so one instance can hash several messages in turn. Clone and CopyFrom copy the whole running
 * state, so a shared prefix can be hashed once and then continued separately.
 */
using System;

    internal sealed class Sha1Hasher2
    {
        /// <summary>
        /// Holds at most three pending bytes between calls; a fourth byte completes a word and
        /// empties the buffer.
        /// </summary>
        private byte[] buffer;

        private int bufferLength;

        /// <summary>
        /// Total bytes fed so far; Finish reads it before its own padding bytes pass through
        /// Update.
        /// </summary>
        private long byteCount;

        private uint h0;

        private uint h1;

        private uint h2;

        private uint h3;

        private uint h4;

        /// <summary>
        /// Entries 0 to 15 are the current block's message words, and entries 16 to 79 are the
        /// expanded schedule built in ProcessBlock.
        /// </summary>
        private readonly uint[] words = new uint[80];

        /// <summary>
        /// Number of message words filled in the current block; reaching 16 triggers compression.
        /// </summary>
        private int wordCount;

        public Sha1Hasher2()
        {
            buffer = new byte[4];

            this.Reset();
        }

        /// <summary>
        /// The default constructor does not run here, so CopyState allocates the buffer.
        /// </summary>
        public Sha1Hasher2(Sha1Hasher2 other)
        {
            this.CopyState(other);
        }

        /// <summary>
        ///   Incrementally hash file data.
        /// </summary>
        /// <param name="input">
        ///   Byte to hash.
        /// </param>
        public void Update(byte input)
        {
            buffer[bufferLength++] = input;
            if (bufferLength == buffer.Length)
            {
                this.ProcessWord(buffer, 0);
                bufferLength = 0;
            }

            byteCount++;
        }

        /// <summary>
        ///   Incrementally hash file data.
        /// </summary>
        /// <param name="input">
        ///   Buffer containing bytes to hash.
        /// </param>
        /// <param name="offset">
        ///   Start index in the buffer.
        /// </param>
        /// <param name="count">
        ///   Number of bytes to hash.
        /// </param>
        public void Update(byte[] input, int offset, int count)
        {
            // A negative count is treated as zero and hashes nothing.
            count = System.Math.Max(0, count);
            int i = 0;
            // First tops up a partly filled word. If count runs out first, the loop ends with i
            // equal to count, and the loops below do nothing.
            if (bufferLength != 0)
            {
                while (i < count)
                {
                    buffer[bufferLength++] = input[offset + i++];
                    if (bufferLength == 4)
                    {
                        this.ProcessWord(buffer, 0);
                        bufferLength = 0;

                        break;
                    }
                }
            }

            // limit is i plus the remaining length rounded down to a multiple of 4. With 2 bytes
            // pending and count 10, 2 bytes finish the pending word, this loop hashes 8 bytes as
            // two words, and nothing is left over.
            for (int limit = (count - i & ~3) + i; i < limit; i += 4)
            {
                this.ProcessWord(input, offset + i);
            }

            // Up to three trailing bytes wait in the buffer for the next call.
            while (i < count)
            {
                buffer[bufferLength++] = input[offset + i++];
            }

            byteCount += count;
        }

        /// <summary>
        ///   Finalize the current hash computation.
        /// </summary>
        public void Finish()
        {
            // The bit length is taken first because the padding bytes below also raise byteCount.
            // For "abc", byteCount 3 gives 24; the 0x80 byte completes the first word, no zero
            // bytes are needed, and the length words become 0 and 24.
            long bitLength = System.Convert.ToInt64(byteCount << 3);
            this.Update((byte)128);

            // Padding
            while (bufferLength != 0)
            {
                // These zeros only reach the next word boundary; the rest of the block is already
                // zero because ProcessBlock and Reset clear words 0 to 15.
                this.Update((byte)0);
            }

            // Length
            this.WriteLength(bitLength);
            this.ProcessBlock();
        }

        /// <summary>
        ///   Gets the block size, in bytes.
        /// </summary>
        public int BlockSize()
        {
            return 64;
        }

        /// <summary>
        ///   Copys the non-shared state.
        /// </summary>
        private void CopyState(Sha1Hasher2 other)
        {
            // Allocates a new buffer and copies the arrays, so the copy and the source share no
            // mutable state.
            buffer = new byte[other.buffer.Length];
            System.Buffer.BlockCopy(other.buffer, 0, buffer, 0, other.buffer.Length);
            bufferLength = other.bufferLength;
            byteCount = other.byteCount;
            h0 = other.h0;
            h1 = other.h1;
            h2 = other.h2;
            h3 = other.h3;
            h4 = other.h4;
            System.Array.Copy(other.words, 0, words, 0, other.words.Length);
            wordCount = other.wordCount;
        }

        /// <summary>
        ///   Gets the digest size in bytes.
        /// </summary>
        public int HashSize()
        {
            return 20;
        }

        public void ProcessWord(byte[] input, int offset)
        {
            words[wordCount++] = ReadUInt32(input, offset);
            if (wordCount == 16)
            {
                this.ProcessBlock();
            }
        }

        public void WriteLength(long bitLength)
        {
            // With 15 words used there is no room for the two length words. The block is
            // compressed as is, with word 15 still zero, and the length goes into a fresh block.
            if (wordCount > 14)
            {
                this.ProcessBlock();
            }

            // The 64-bit length is split into a high word and a low word, high first.
            words[14] = (uint)(bitLength >> 32);
            words[15] = (uint)bitLength;
        }

        /// <summary>
        ///   Completes the hash computation, writes the digest and resets the state.
        /// </summary>
        /// <returns>
        ///   The number of bytes written.
        /// </returns>
        public int WriteHash(byte[] output, int offset)
        {
            // Writes 20 bytes, h0 first and each value big-endian, so output needs room from
            // offset to offset + 19.
            this.Finish();
            WriteUInt32(h0, output, offset);
            WriteUInt32(h1, output, offset + 4);
            WriteUInt32(h2, output, offset + 8);
            WriteUInt32(h3, output, offset + 12);
            WriteUInt32(h4, output, offset + 16);

            this.Reset();

            return 20;
        }

        public void Reset()
        {
            byteCount = 0L;
            bufferLength = 0;
            System.Array.Clear(buffer, 0, buffer.Length);
            // Standard SHA-1 initial chaining values.
            h0 = 0x67452301;
            h1 = 0xEFCDAB89;
            h2 = 0x98BADCFE;
            h3 = 0x10325476;
            h4 = 0xC3D2E1F0;
            wordCount = 0;
            System.Array.Clear(words, 0, words.Length);
        }

        private static uint Choose(uint u, uint v, uint w)
        {
            // Takes each bit from v where u has a 1 and from w where u has a 0.
            return (u & v) | (~u & w);
        }

        private static uint Parity(uint u, uint v, uint w)
        {
            return u ^ v ^ w;
        }

        private static uint Majority(uint u, uint v, uint w)
        {
            // Sets a bit wherever at least two of the three inputs have it set.
            return (u & v) | (u & w) | (v & w);
        }

        private void ProcessBlock()
        {
            uint a, b, c, d, e;
            int index, t, r1, r2, r3, r4;
            // Each new word is the XOR of four earlier words, rotated left by one bit.
            for (t = 16; t < 80; t++)
            {
                uint temp = words[t - 3] ^ words[t - 8] ^ words[t - 14] ^ words[t - 16];
                words[t] = (temp << 1) | (temp >> 31);
            }

            a = h0;
            b = h1;
            c = h2;
            d = h3;
            e = h4;

            index = 0;
            // Each 20-step round is unrolled as four iterations of five steps. The roles of a to e
            // move through the statements instead of the values being shifted, which is why every
            // fifth statement repeats the pattern.
            for (r1 = 0; r1 < 4; r1++)
            {
                e += ((a << 5) | (a >> 27)) + Choose(b, c, d) + words[index++] + 0x5A827999;
                b = (b << 30) | (b >> 2);
                d += ((e << 5) | (e >> 27)) + Choose(a, b, c) + words[index++] + 0x5A827999;
                a = (a << 30) | (a >> 2);
                c += ((d << 5) | (d >> 27)) + Choose(e, a, b) + words[index++] + 0x5A827999;
                e = (e << 30) | (e >> 2);
                b += ((c << 5) | (c >> 27)) + Choose(d, e, a) + words[index++] + 0x5A827999;
                d = (d << 30) | (d >> 2);
                a += ((b << 5) | (b >> 27)) + Choose(c, d, e) + words[index++] + 0x5A827999;
                c = (c << 30) | (c >> 2);
            }

            for (r2 = 0; r2 < 4; r2++)
            {
                e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 0x6ED9EBA1;
                b = (b << 30) | (b >> 2);
                d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 0x6ED9EBA1;
                a = (a << 30) | (a >> 2);
                c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 0x6ED9EBA1;
                e = (e << 30) | (e >> 2);
                b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 0x6ED9EBA1;
                d = (d << 30) | (d >> 2);
                a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 0x6ED9EBA1;
                c = (c << 30) | (c >> 2);
            }

            for (r3 = 0; r3 < 4; r3++)
            {
                e += ((a << 5) | (a >> 27)) + Majority(b, c, d) + words[index++] + 0x8F1BBCDC;
                b = (b << 30) | (b >> 2);
                d += ((e << 5) | (e >> 27)) + Majority(a, b, c) + words[index++] + 0x8F1BBCDC;
                a = (a << 30) | (a >> 2);
                c += ((d << 5) | (d >> 27)) + Majority(e, a, b) + words[index++] + 0x8F1BBCDC;
                e = (e << 30) | (e >> 2);
                b += ((c << 5) | (c >> 27)) + Majority(d, e, a) + words[index++] + 0x8F1BBCDC;
                d = (d << 30) | (d >> 2);
                a += ((b << 5) | (b >> 27)) + Majority(c, d, e) + words[index++] + 0x8F1BBCDC;
                c = (c << 30) | (c >> 2);
            }

            for (r4 = 0; r4 < 4; r4++)
            {
                e += ((a << 5) | (a >> 27)) + Parity(b, c, d) + words[index++] + 0xCA62C1D6;
                b = (b << 30) | (b >> 2);
                d += ((e << 5) | (e >> 27)) + Parity(a, b, c) + words[index++] + 0xCA62C1D6;
                a = (a << 30) | (a >> 2);
                c += ((d << 5) | (d >> 27)) + Parity(e, a, b) + words[index++] + 0xCA62C1D6;
                e = (e << 30) | (e >> 2);
                b += ((c << 5) | (c >> 27)) + Parity(d, e, a) + words[index++] + 0xCA62C1D6;
                d = (d << 30) | (d >> 2);
                a += ((b << 5) | (b >> 27)) + Parity(c, d, e) + words[index++] + 0xCA62C1D6;
                c = (c << 30) | (c >> 2);
            }

            h0 += a;
            h1 += b;
            h2 += c;
            h3 += d;
            h4 += e;

            // Clearing words 0 to 15 is what makes the zero padding in Finish and WriteLength
            // correct; words 16 to 79 are recomputed for every block.
            wordCount = 0;
            System.Array.Clear(words, 0, 16);
        }

        private static void WriteUInt32(uint value, byte[] output, int offset)
        {
            output[offset] = (byte)(value >> 24);
            output[offset + 1] = (byte)(value >> 16);
            output[offset + 2] = (byte)(value >> 8);
            output[offset + 3] = (byte)value;
        }

        private static uint ReadUInt32(byte[] input, int offset)
        {
            return ((uint)input[offset] << 24) |
                ((uint)input[offset + 1] << 16) |
                ((uint)input[offset + 2] << 8) |
                ((uint)input[offset + 3]);
        }

        public Sha1Hasher2 Clone()
        {
            return new Sha1Hasher2(this);
        }

        public void CopyFrom(Sha1Hasher2 other)
        {
            this.CopyState(other);
        }
    }
