/*
 * Multiplies binary polynomials stored as arrays of 64-bit words and reduces the product to mSize
 * words. MulModIPoly drives a Karatsuba recursion (AddMul) that bottoms out in WindowTable's
 * one-word carry-less product. AddTable forms the half sums, MergeTables combines the partial
 * products, and TruncationFix folds the double-length result back. Every recursion level shares
 * one scratch array at growing offsets.
 */
namespace ZenbeMex
{
    internal sealed class BinaryPolynomialMultiplier
    {
        private readonly int mSize;
        private readonly int mTruncationBits;
        private readonly long mTopMask;

        /// <summary>
        /// ringSize is the word count of the operands and the result. truncationLen &amp; 63 is the
        /// bit count t of the top word, and truncationMask is ANDed onto that word at the end.
        /// </summary>
        public BinaryPolynomialMultiplier(int ringSize, int truncationLen, ulong truncationMask)
        {
            this.mSize = ringSize;
            this.mTruncationBits = truncationLen;
            this.mTopMask = (long)truncationMask;
        }

        internal void MulModIPoly(long[] result, long[] x, long[] y)
        {
            // Each AddMul level takes 4·ceil(j/2) scratch words. dd holds the unreduced product,
            // and AddMul overwrites its first 2·mSize words.
            long[] tempArray = new long[this.mSize << 3];
            long[] dd = new long[(this.mSize << 1) + 1];
            this.AddMul(dd, 0, x, 0, y, 0, this.mSize, tempArray, 0);
            this.TruncationFix(result, dd);
        }

        /// <summary>
        /// Writes the 128-bit carry-less product of b and q to tD[j] (low) and tD[j+1] (high). R[i]
        /// is nibble i times q's low 60 bits, so every entry stays below 2^63 and signed right
        /// shifts of acc bring in no sign bits.
        /// </summary>
        private void WindowTable(long[] tD, int j, long b, long q)
        {
            long temp0 = 0L;
            long temp1 = 0L;

            long[] R = new long[]
            {
                0L,
                q & 0xFFFFFFFFFFFFFFFL,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L,
                0L
            };

            R[2] = R[1] << 1;
            R[3] = R[2] ^ R[1];
            R[4] = R[2] << 1;
            R[5] = R[4] ^ R[1];
            R[6] = R[3] << 1;
            R[7] = R[6] ^ R[1];
            R[8] = R[4] << 1;
            R[9] = R[8] ^ R[1];
            R[10] = R[5] << 1;
            R[11] = R[10] ^ R[1];
            R[12] = R[6] << 1;
            R[13] = R[12] ^ R[1];
            R[14] = R[7] << 1;
            R[15] = R[14] ^ R[1];


            long acc = 0;

            long bb = b & 0xF;
            for (int eq = 0; eq < 16; eq++)
            {
                long mi = bb - eq;
                // The mask is all ones only when eq equals the nibble, because mi | -mi is
                // negative for any nonzero mi. This picks R[nibble] without a branch or an index
                // on b. For example, b = 0x13 picks R[3] = q ^ (q << 1) here and then R[1] << 4 in
                // the loop below.
                acc = acc ^ (R[eq] & -(1L - (long)((ulong)(mi | (-mi)) >> 63)));
            }

            temp0 = acc;
            temp1 = 0;

            // Starting at 4 avoids acc >> 64, which C# treats as a shift by 0.
            for (byte pb = 4; pb < 64; pb += 4)
            {
                acc = 0;
                long tw = (b >> pb) & 0xF;
                for (int eq = 0; eq < 16; eq++)
                {
                    long mi = tw - eq;
                    acc = acc ^ (R[eq] & -(1L - (long)((ulong)(mi | (-mi)) >> 63)));
                }

                temp0 ^= acc << pb;
                temp1 ^= (acc >> (64 - pb));
            }

            long[] mask = new long[4];

            // When bit 60+i of q is set, it adds b << (60+i), split across the two words.
            mask[0] = -((q >> 60) & 1L);
            mask[1] = -((q >> 61) & 1L);
            mask[2] = -((q >> 62) & 1L);
            mask[3] = -((q >> 63) & 1L);

            temp0 ^= ((b << 60) & mask[0]);
            temp1 ^= ((long)((ulong)b >> 4) & mask[0]);

            temp0 ^= ((b << 61) & mask[1]);
            temp1 ^= ((long)((ulong)b >> 3) & mask[1]);

            temp0 ^= ((b << 62) & mask[2]);
            temp1 ^= ((long)((ulong)b >> 2) & mask[2]);

            temp0 ^= ((b << 63) & mask[3]);
            temp1 ^= ((long)((ulong)b >> 1) & mask[3]);

            tD[j] = temp0;
            tD[1 + j] = temp1;
        }

        /// <summary>
        /// Writes x0^x1 to w and y0^y1 to w0, with the halves y words apart. When u &lt; y, the
        /// extra low-half word is copied alone, as if the high half were zero there.
        /// </summary>
        private void AddTable(long[] w, int wOff, long[] w0, int w0Off, long[] w1, int w1Off, long[] tD, int x, int y, int u)
        {
            for (int cs = 0; cs < u; cs++)
            {
                w[cs + wOff] = w1[cs + w1Off] ^ w1[cs + y + w1Off];
                w0[cs + w0Off] = tD[cs + x] ^ tD[cs + y + x];
            }

            if (u < y)
            {
                w[u + wOff] = w1[u + w1Off];
                w0[u + w0Off] = tD[u + x];
            }
        }

        /// <summary>
        /// Over GF(2) subtraction is XOR, so the middle product minus the low and high products is
        /// added into the result j words up.
        /// </summary>
        private void MergeTables(long[] tD, int to, long[] tE, int te, long[] w1, int w1Off, int j, int mh)
        {
            for (int cs = 0; cs < 2 * j; cs++)
            {
                tE[cs + te] = tE[cs + te] ^ tD[cs + to];
            }

            for (int cs = 0; cs < 2 * mh; cs++)
            {
                tE[cs + te] = tE[cs + te] ^ w1[cs + w1Off];
            }

            for (int cs = 0; cs < 2 * j; cs++)
            {
                tD[cs + j + to] = tD[cs + j + to] ^ tE[cs + te];
            }
        }

        /// <summary>
        /// Multiplies j words of tE by j words of w1 into 2j words of tD at f. Low halves go to f,
        /// high halves to mk, and the half-sum product to ml. g moves past this level's 4·mg
        /// scratch words before recursing.
        /// </summary>
        private void AddMul(long[] tD, int f, long[] tE, int te, long[] w1, int w1Off, int j, long[] tF, int g)
        {
            if (j == 1)
            {
                this.WindowTable(tD, f, tE[te], w1[w1Off]);
                return;
            }

            int mj = j / 2;
            int mg = (j + 1) / 2;

            int mh = g;
            int mi = mh + mg;
            int ml = mi + mg;
            int mk = f + mg * 2;
            g += 4 * mg;
            int to = te + mg;
            int mm = w1Off + mg;
            this.AddMul(tD, f, tE, te, w1, w1Off, mg, tF, g);
            this.AddMul(tD, mk, tE, to, w1, mm, mj, tF, g);

            this.AddTable(tF, mh, tF, mi, tE, te, w1, w1Off, mg, mj);
            this.AddMul(tF, ml, tF, mh, tF, mi, mg, tF, g);
            this.MergeTables(tD, f, tF, ml, tD, mk, mg, mj);
        }

        /// <summary>
        /// Folds product bit N+k onto bit k, where N = 64·(mSize−1)+t, which is reduction modulo
        /// x^N+1. For example, with mSize = 2 and t = 3, bit 67 lands on bit 0.
        /// </summary>
        private void TruncationFix(long[] pC, long[] tD)
        {
            for (int cs = 0; cs < this.mSize; cs++)
            {
                long xm1 = (long)((ulong)tD[cs + this.mSize - 1] >> (this.mTruncationBits & 0x3f));
                long xm0 = tD[cs + this.mSize] << (int)(64 - (this.mTruncationBits & 0x3f));
                pC[cs] = tD[cs] ^ xm1 ^ xm0;
            }
            pC[this.mSize - 1] &= this.mTopMask;
        }

        /// <summary>
        /// f and bIn need at least aIn.Length words.
        /// </summary>
        internal static void ArrayXOR(long[] f, long[] aIn, long[] bIn)
        {
            for (int cs = 0; cs < aIn.Length; cs++)
            {
                f[cs] = aIn[cs] ^ bIn[cs];
            }
        }
    }
}
