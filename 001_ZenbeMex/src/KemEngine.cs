/*
 * Implements a key encapsulation over binary polynomials of length r. GenerateKeyPair samples two
 * sparse polynomials h0 and h1 and derives a public key from them. Encapsulate turns a random
 * message into a hashed error vector and a two-part ciphertext. Decapsulate recovers the error
 * vector with an iterative bit-flipping decoder, re-derives it from the recovered message and
 * checks the two match. Polynomials are packed into ulong words through PolynomialRing, while the
 * decoder works on one byte per bit. The error vector is moved between a contiguous 2r-bit layout,
 * a layout split at bit r and a byte-aligned layout, so SplitAtR, ToByteAligned and
 * FromByteAligned must run in the order the callers use.
 */
using System;

internal sealed class KemEngine {
    private readonly int r;
    private readonly int w;
    /// <summary>
    /// Half of w. It is the number of set bits each of h0 and h1 is sampled with, and the length of
    /// their compact and column arrays.
    /// </summary>
    private readonly int halfWeight;
    private readonly int t;
    private readonly int iterationCount;
    /// <summary>
    /// Margin below the black threshold; the first decoder pass marks a position gray once its
    /// counter reaches threshold - tau.
    /// </summary>
    private readonly int tau;
    private readonly PolynomialRing ring;
    private readonly int lBytes;
    private readonly int rBytes;
    private readonly int r2Words32;
    private readonly int rWords;
    private readonly int r2Words;
    internal KemEngine(int r, int w, int t, int l, int iterationCount, int tau) {
        this.r = r;
        this.w = w;
        this.t = t;
        this.iterationCount = iterationCount;
        this.tau = tau;
        this.halfWeight = this.w / 2;
        // l is given in bits, so l = 256 gives 32-byte messages and shared keys.
        this.lBytes = l / 8;
        // Sizes are rounded up. For r = 12323: rBytes = 1541, r2Words32 = 771, rWords = 193,
        // r2Words = 386.
        this.rBytes = r + 7 >> 3;
        this.r2Words32 = 2 * r + 31 >> 5;
        this.rWords = r + 63 >> 6;
        this.r2Words = 2 * r + 63 >> 6;
        this.ring = new PolynomialRing(r);
    }

    internal int KeyBytes() {
        return this.lBytes;
    }

    /// <summary>
    /// Seeds a fresh digest with the whole seed and has cohv fill 2r bit positions, with t as its
    /// count parameter. The same seed always yields the same vector, and Decapsulate relies on this
    /// to re-derive it.
    /// </summary>
    private ulong[] HashToErrorVector(byte[] seed) {
        ByteStream digest = new BlockDigest(256);
        ((ByteBuffer3)digest).aaoo(seed, 0, seed.Length);
        ulong[] errorVector = new ulong[2 * this.rWords];
        PolyOperations.cohv(errorVector, 2 * this.r, this.t, digest);
        return errorVector;
    }

    /// <summary>
    /// The hash output is 48 bytes (384 bits), and only its first lBytes bytes are written to
    /// output at the given offset.
    /// </summary>
    private void HashErrorVector(ulong[] errorVector, byte[] output, int offset) {
        byte[] hash = new byte[48];
        HashEngine.cesu(errorVector, 0, 16 * this.rBytes, hash, 0, 384);
        Array.Copy(hash, 0, output, offset, this.lBytes);
    }

    /// <summary>
    /// The shared key is the first lBytes of a 384-bit hash over the message and then the
    /// ciphertext. Changing the order changes the key.
    /// </summary>
    private void ComputeSharedKey(byte[] message, byte[] ciphertext, byte[] sharedKey)
    {
        byte[] hash = new byte[48];
        HashEngine engine = new HashEngine(384);
        engine.aaoo(message, 0, message.Length);
        engine.aaoo(ciphertext, 0, ciphertext.Length);
        engine.aaoo(hash, 0);
        Array.Copy(hash, 0, sharedKey, 0, this.lBytes);
    }

    /// <summary>
    /// Decapsulate uses this variant, feeding the two ciphertext parts one after the other.
    /// </summary>
    private void ComputeSharedKey(byte[] message, byte[] c0, byte[] c1, byte[] sharedKey) {
        byte[] hash = new byte[48];
        HashEngine engine = new HashEngine(384);
        engine.aaoo(message, 0, message.Length);
        engine.aaoo(c0, 0, c0.Length);
        engine.aaoo(c1, 0, c1.Length);
        engine.aaoo(hash, 0);
        Array.Copy(hash, 0, sharedKey, 0, this.lBytes);
    }

    /// <summary>
    /// Draws 64 random bytes. The first lBytes seed the sampler, and the bytes from lBytes onward
    /// go to sigma, so sigma.Length must not exceed 64 - lBytes. Both h0 and h1 are drawn from one
    /// digest in sequence.
    /// </summary>
    internal void GenerateKeyPair(byte[] h0, byte[] h1, byte[] sigma, byte[] publicKey, RandomSource random) {
        byte[] seeds = new byte[64];
        random.NextBytes(seeds);
        ByteStream digest = new BlockDigest(256);
        ((ByteBuffer3)digest).aaoo(seeds, 0, this.lBytes);
        ulong[] h0Poly = this.ring.bvhy();
        ulong[] h1Poly = this.ring.bvhy();
        PolyOperations.cohv(h0Poly, this.r, this.halfWeight, digest);
        PolyOperations.cohv(h1Poly, this.r, this.halfWeight, digest);
        // h0 and h1 are saved as bytes here because h0Poly is overwritten in place on the next
        // lines.
        this.ring.bvhy(h0Poly, h0);
        this.ring.bvhy(h1Poly, h1);
        // The public key is h0Poly transformed by bvia and then combined with h1Poly through bvhz,
        // the same combination ComputeSyndrome uses.
        this.ring.bvia(h0Poly, h0Poly);
        this.ring.bvhz(h0Poly, h1Poly, h0Poly);
        this.ring.bvhy(h0Poly, publicKey);
        Array.Copy(seeds, this.lBytes, sigma, 0, sigma.Length);
    }

    /// <summary>
    /// The ciphertext holds c0 in its first rBytes bytes and c1 in the next lBytes bytes, so it
    /// needs at least rBytes + lBytes bytes.
    /// </summary>
    internal void Encapsulate(byte[] ciphertext, byte[] sharedKey, byte[] publicKey, RandomSource random) {
        byte[] message = new byte[this.lBytes];
        random.NextBytes(message);
        ulong[] errorVector = this.HashToErrorVector(message);
        // After the split, the second half starts at word rWords, and the ring calls below can
        // address each half on its own.
        this.SplitAtR(errorVector);
        ulong[] c0 = this.ring.bvhy();
        this.ring.bvhy(publicKey, c0);
        // c0 combines the public key with the second half (word offset rWords), then adds the
        // first half.
        this.ring.bvhy(c0, 0, errorVector, this.rWords, c0);
        this.ring.bvhy(c0, errorVector, c0);
        this.ring.bvhy(c0, ciphertext);
        // The byte-aligned layout is what HashErrorVector hashes. Decapsulate reshapes the same
        // way before hashing, so both sides hash identical data.
        this.ToByteAligned(errorVector);
        this.HashErrorVector(errorVector, ciphertext, this.rBytes);
        // c1 is the message XORed with the first lBytes of the error vector's hash, written right
        // after c0.
        XorBlocks.XorInto(this.lBytes, message, 0, ciphertext, this.rBytes);
        this.ComputeSharedKey(message, ciphertext, sharedKey);
    }

    /// <summary>
    /// c0 is the rBytes-byte first ciphertext part and c1 the lBytes-byte second part. The result
    /// is written into sharedKey whether or not the check passes.
    /// </summary>
    internal void Decapsulate(byte[] sharedKey, byte[] h0, byte[] h1, byte[] sigma, byte[] c0, byte[] c1)
    {
        ulong[] errorVector;
        byte[] message;
        int[] h0Compact = new int[this.halfWeight];
        int[] h1Compact = new int[this.halfWeight];
        // These are sorted bit-position lists of h0 and h1, used for syndrome updates.
        this.ConvertToCompact(h0Compact, h0);
        this.ConvertToCompact(h1Compact, h1);
        byte[] syndrome = this.ComputeSyndrome(c0, h0);
        // If decoding fails, an all-zero 2r-byte vector is used instead, so every remaining step
        // still runs and the comparison below decides the outcome.
        byte[] decoded = this.Decode(syndrome, h0Compact, h1Compact) ?? new byte[2 * this.r];
        errorVector = new ulong[2 * this.rWords];
        // Packs the decoder's one-byte-per-bit result into words over 2r bits.
        PolyOperations.cohv(errorVector, decoded, 0, 2 * this.r);
        this.SplitAtR(errorVector);
        this.ToByteAligned(errorVector);
        message = new byte[this.lBytes];
        this.HashErrorVector(errorVector, message, 0);
        // XORing c1 into the hash recovers the candidate message.
        XorBlocks.XorInto(this.lBytes, c1, message);
        // Undoes the byte alignment so the vector can be compared word by word with one freshly
        // derived from the message.
        this.FromByteAligned(errorVector);
        ulong[] expected = this.HashToErrorVector(message);
        // On a match the key comes from the recovered message. Otherwise it comes from sigma; the
        // ciphertext is hashed the same way in both cases.
        if (ArrayComparer.bxfu(errorVector, 0, this.r2Words, expected, 0, this.r2Words)) {
            this.ComputeSharedKey(message, c0, c1, sharedKey);
        }
        else {
            this.ComputeSharedKey(sigma, c0, c1, sharedKey);
        }
    }

    /// <summary>
    /// Combines c0 with h0 through bvhz. The decoder reads the returned array as one 0/1 byte per
    /// position over r positions.
    /// </summary>
    private byte[] ComputeSyndrome(byte[] c0, byte[] h0) {
        ulong[] c0Poly = this.ring.bvhy();
        ulong[] h0Poly = this.ring.bvhy();
        this.ring.bvhy(c0, c0Poly);
        this.ring.bvhy(h0, h0Poly);
        this.ring.bvhz(c0Poly, h0Poly, c0Poly);
        return this.ring.bvhy(c0Poly);
    }

    /// <summary>
    /// The syndrome is modified in place. The result is the error guess, one byte per bit over 2r
    /// positions, or null when the syndrome is not zero after all passes.
    /// </summary>
    private byte[] Decode(byte[] syndrome, int[] h0Compact, int[] h1Compact) {
        byte[] errorVector = new byte[2 * this.r];
        int[] h0Columns = this.Transpose(h0Compact);
        int[] h1Columns = this.Transpose(h1Compact);
        uint[] black = new uint[this.r2Words32];
        byte[] counters = new byte[this.r];
        uint[] gray = new uint[this.r2Words32];
        // The threshold depends on the current syndrome weight, which is recomputed before each
        // later pass because flips change it.
        int threshold = ComputeThreshold(PolyOperations.cohv(syndrome), this.r);
        this.FirstIteration(syndrome, errorVector, threshold, h0Compact, h1Compact, h0Columns, h1Columns, black, gray, counters);
        // The two masked passes use the fixed threshold (halfWeight + 3) / 2, e.g. 37 for
        // halfWeight 71. They revisit black positions first, then gray ones.
        this.MaskedIteration(syndrome, errorVector, black, (this.halfWeight + 3) / 2, h0Compact, h1Compact, h0Columns, h1Columns);
        this.MaskedIteration(syndrome, errorVector, gray, (this.halfWeight + 3) / 2, h0Compact, h1Compact, h0Columns, h1Columns);
        // The loop starts at 1 because FirstIteration counts as the first full pass.
        for (int i = 1; i < this.iterationCount; ++i) {
            // black must be cleared each pass, since Iteration only ORs bits in. counters needs no
            // clearing because ComputeCounters overwrites it.
            Array.Clear(black, 0, black.Length);
            int nextThreshold = ComputeThreshold(PolyOperations.cohv(syndrome), this.r);
            this.Iteration(syndrome, errorVector, nextThreshold, h0Compact, h1Compact, h0Columns, h1Columns, black, counters);
        }
        return PolyOperations.cohv(syndrome) == 0 ? errorVector : (byte[])null;
    }

    /// <summary>
    /// Counters are computed for h0 columns, then h1 columns. Each counter decides a flip (black)
    /// and a near-miss (gray). All syndrome updates are applied only after every counter is read,
    /// so each decision sees the same syndrome.
    /// </summary>
    private void FirstIteration(byte[] syndrome, byte[] errorVector, int threshold, int[] h0Compact, int[] h1Compact, int[] h0Columns, int[] h1Columns, uint[] black, uint[] gray, byte[] counters) {
        this.ComputeCounters(h0Columns, syndrome, counters);
        // (x - threshold >> 31) + 1 is 1 when x >= threshold and 0 otherwise. With threshold 36, a
        // counter of 40 gives 0 + 1 = 1, and a counter of 30 gives -1 + 1 = 0.
        int firstBlack = (counters[0] - threshold >> 31) + 1;
        // Since threshold - tau is lower, every black position is also gray.
        int firstGray = (counters[0] - (threshold - this.tau) >> 31) + 1;
        errorVector[0] ^= (byte)firstBlack;
        black[0] |= (uint)firstBlack;
        gray[0] |= (uint)firstGray;
        int i;
        for (i = 1; i < this.r; ++i) {
            int blackBit = (counters[i] - threshold >> 31) + 1;
            int grayBit = (counters[i] - (threshold - this.tau) >> 31) + 1;
            // Counter i maps to error position (-i mod r), which is why index 0 is handled before
            // the loop.
            errorVector[this.r - i] ^= (byte)blackBit;
            black[i >> 5] |= (uint)(blackBit << (i & 31));
            gray[i >> 5] |= (uint)(grayBit << (i & 31));
        }
        this.ComputeCounters(h1Columns, syndrome, counters);
        int secondBlack = (counters[0] - threshold >> 31) + 1;
        int secondGray = (counters[0] - (threshold - this.tau) >> 31) + 1;
        errorVector[this.r] ^= (byte)secondBlack;
        // Bitmap bits r..2r-1 belong to the second half, so bit r sits in word r >> 5.
        black[this.r >> 5] |= (uint)(secondBlack << (this.r & 31));
        gray[this.r >> 5] |= (uint)(secondGray << (this.r & 31));
        for (i = 1; i < this.r; ++i) {
            int blackBit = (counters[i] - threshold >> 31) + 1;
            int grayBit = (counters[i] - (threshold - this.tau) >> 31) + 1;
            errorVector[this.r + this.r - i] ^= (byte)blackBit;
            black[this.r + i >> 5] |= (uint)(blackBit << (this.r + i & 31));
            gray[this.r + i >> 5] |= (uint)(grayBit << (this.r + i & 31));
        }
        // Visits each set bit of each word at the index beaz returns, then clears it so the while
        // loop ends.
        for (int word = 0; word < black.Length; ++word) {
            uint bits = black[word];
            while (bits != 0U) {
                int bit = BitCounter.beaz((int)bits);
                this.UpdateSyndrome(syndrome, (word << 5) + bit, h0Compact, h1Compact);
                bits ^= 1U << bit;
            }
        }
    }

    /// <summary>
    /// Same as FirstIteration without the gray bitmap.
    /// </summary>
    private void Iteration(byte[] syndrome, byte[] errorVector, int threshold, int[] h0Compact, int[] h1Compact, int[] h0Columns, int[] h1Columns, uint[] black, byte[] counters) {
        this.ComputeCounters(h0Columns, syndrome, counters);
        int firstBlack = (counters[0] - threshold >> 31) + 1;
        errorVector[0] ^= (byte)firstBlack;
        black[0] |= (uint)firstBlack;
        int i;
        for (i = 1; i < this.r; ++i) {
            int blackBit = (counters[i] - threshold >> 31) + 1;
            errorVector[this.r - i] ^= (byte)blackBit;
            black[i >> 5] |= (uint)(blackBit << (i & 31));
        }
        this.ComputeCounters(h1Columns, syndrome, counters);
        int secondBlack = (counters[0] - threshold >> 31) + 1;
        errorVector[this.r] ^= (byte)secondBlack;
        black[this.r >> 5] |= (uint)(secondBlack << (this.r & 31));
        for (i = 1; i < this.r; ++i) {
            int blackBit = (counters[i] - threshold >> 31) + 1;
            errorVector[this.r + this.r - i] ^= (byte)blackBit;
            black[this.r + i >> 5] |= (uint)(blackBit << (this.r + i & 31));
        }
        for (int word = 0; word < black.Length; ++word) {
            uint bits = black[word];
            while (bits != 0U) {
                int bit = BitCounter.beaz((int)bits);
                this.UpdateSyndrome(syndrome, (word << 5) + bit, h0Compact, h1Compact);
                bits ^= 1U << bit;
            }
        }
    }

    /// <summary>
    /// Only positions set in mask are re-examined, each with a single counter. Flips go to a
    /// separate bitmap and update the syndrome only after both halves are scanned.
    /// </summary>
    private void MaskedIteration(byte[] syndrome, byte[] errorVector, uint[] mask, int threshold, int[] h0Compact, int[] h1Compact, int[] h0Columns, int[] h1Columns) {
        uint[] flipped = new uint[this.r2Words32];
        for (int i = 0; i < this.r; ++i) {
            if ((mask[i >> 5] & 1 << (i & 31)) != 0) {
                int flip = (this.ComputeCounter(h0Columns, syndrome, i) - threshold >> 31) + 1;
                int index = -i;
                // Adds r when the index is negative. For r = 12323, i = 5 gives -5 + 12323 =
                // 12318, and i = 0 stays 0.
                index += index >> 31 & this.r;
                errorVector[index] ^= (byte)flip;
                flipped[i >> 5] |= (uint)(flip << (i & 31));
            }
        }
        for (int j = 0; j < this.r; ++j) {
            if ((mask[this.r + j >> 5] & 1 << (this.r + j & 31)) != 0) {
                int flip = (this.ComputeCounter(h1Columns, syndrome, j) - threshold >> 31) + 1;
                int index = -j;
                index += index >> 31 & this.r;
                errorVector[this.r + index] ^= (byte)flip;
                flipped[this.r + j >> 5] |= (uint)(flip << (this.r + j & 31));
            }
        }
        for (int word = 0; word < flipped.Length; ++word) {
            uint bits = flipped[word];
            while (bits != 0U) {
                int bit = BitCounter.beaz((int)bits);
                this.UpdateSyndrome(syndrome, (word << 5) + bit, h0Compact, h1Compact);
                bits ^= 1U << bit;
            }
        }
    }

    /// <summary>
    /// The three supported lengths each have their own slope, intercept and floor. Any other length
    /// throws ArgumentException.
    /// </summary>
    private static int ComputeThreshold(int weight, int length) {
        switch (length) {
        case 12323:
            return Threshold(weight, 0.0069722, 13.53, 36);
        case 24659:
            return Threshold(weight, 0.005265, 15.2588, 52);
        case 40973:
            return Threshold(weight, 0.00402312, 17.8785, 69);
        default:
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// The threshold is floor(slope * weight + intercept), but never below minimum. For length
    /// 12323, weight 3000 gives floor(34.45) = 34, raised to 36; weight 5000 gives 48.
    /// </summary>
    private static int Threshold(int weight, double slope, double intercept, int minimum) {
        return Math.Max(minimum, Convert.ToInt32(Math.Floor(slope * (double)weight + intercept)));
    }

    /// <summary>
    /// Sums syndrome[(c + position) mod r] over the halfWeight columns c, four per loop step. This
    /// matches ComputeCounters at one position, and both columns and position must lie in 0..r-1.
    /// </summary>
    private int ComputeCounter(int[] columns, byte[] syndrome, int position) {
        int count = 0;
        int i;
        for (i = 0; i <= this.halfWeight - 4; i += 4) {
            int index0 = columns[i] + position - this.r;
            int index1 = columns[i + 1] + position - this.r;
            int index2 = columns[i + 2] + position - this.r;
            int index3 = columns[i + 3] + position - this.r;
            // A negative index means c + position < r, so adding r back wraps it into range.
            index0 += index0 >> 31 & this.r;
            index1 += index1 >> 31 & this.r;
            index2 += index2 >> 31 & this.r;
            index3 += index3 >> 31 & this.r;
            count += syndrome[index0];
            count += syndrome[index1];
            count += syndrome[index2];
            count += syndrome[index3];
        }
        while (i < this.halfWeight) {
            int index = columns[i] + position - this.r;
            index += index >> 31 & this.r;
            count += syndrome[index];
            ++i;
        }
        return count;
    }

    /// <summary>
    /// counters[j] becomes the sum over columns c of syndrome[(c + j) mod r]. The first column is
    /// copied as a rotation, and each later one is added in two ranges so no modulo is needed
    /// inside the loops.
    /// </summary>
    private void ComputeCounters(int[] columns, byte[] syndrome, byte[] counters) {
        int shift = columns[0];
        int rest = this.r - shift;
        // With r = 10 and shift 3, counters[0..6] take syndrome[3..9] and counters[7..9] take
        // syndrome[0..2].
        Array.Copy(syndrome, shift, counters, 0, rest);
        Array.Copy(syndrome, 0, counters, rest, shift);
        for (int i = 1; i < this.halfWeight; ++i) {
            shift = columns[i];
            rest = this.r - shift;
            int j;
            for (j = 0; j <= rest - 4; j += 4) {
                counters[j] += syndrome[shift + j];
                counters[j + 1] += syndrome[shift + j + 1];
                counters[j + 2] += syndrome[shift + j + 2];
                counters[j + 3] += syndrome[shift + j + 3];
            }
            while (j < rest) {
                counters[j] += syndrome[shift + j];
                ++j;
            }
            int k;
            for (k = rest; k <= this.r - 4; k += 4) {
                counters[k] += syndrome[k - rest];
                counters[k + 1] += syndrome[k + 1 - rest];
                counters[k + 2] += syndrome[k + 2 - rest];
                counters[k + 3] += syndrome[k + 3 - rest];
            }
            while (k < this.r) {
                counters[k] += syndrome[k - rest];
                ++k;
            }
        }
    }

    /// <summary>
    /// Writes the index of every set bit among the first r bits into compact in ascending order. It
    /// reads every bit and writes on every step.
    /// </summary>
    private void ConvertToCompact(int[] compact, byte[] bytes) {
        int position = 0;
        for (int i = 0; i < this.rBytes; ++i) {
            for (int bit = 0; bit < 8; ++bit) {
                if (i * 8 + bit == this.r) {
                    break;
                }
                int isSet = bytes[i] >> bit & 1;
                // -isSet is all ones when the bit is set, so the index is stored; otherwise the
                // old entry is kept.
                compact[position] = ((i * 8 + bit & -isSet) | (compact[position] & ~-isSet));
                // position advances by isSet and wraps to 0 when it reaches halfWeight. With bits
                // 3 and 10 set, compact[0] = 3 and compact[1] = 10.
                position += isSet - this.halfWeight;
                position += position >> 31 & this.halfWeight;
            }
        }
    }

    /// <summary>
    /// Maps each position c to (-c mod r) and reverses the order, so the columns come out
    /// ascending. With r = 10, compact {2, 5} gives {5, 8}.
    /// </summary>
    private int[] Transpose(int[] compact) {
        int[] columns = new int[this.halfWeight];
        // A position of 0 would map to r, which is out of range, so it becomes column 0 and the
        // rest shift by one.
        if (compact[0] == 0) {
            columns[0] = 0;
            for (int i = 1; i < this.halfWeight; ++i) {
                columns[i] = this.r - compact[this.halfWeight - i];
            }
        }
        else {
            for (int i = 0; i < this.halfWeight; ++i) {
                columns[i] = this.r - compact[this.halfWeight - 1 - i];
            }
        }
        return columns;
    }

    /// <summary>
    /// Positions below r belong to h0 and the rest to h1 at position - r. Each flips syndrome[(p -
    /// h) mod r] for every entry h of that half, keeping the syndrome in step with the flipped
    /// error bit.
    /// </summary>
    private void UpdateSyndrome(byte[] syndrome, int position, int[] h0Compact, int[] h1Compact) {
        if (position < this.r) {
            for (int i = 0; i < this.halfWeight; ++i) {
                if (h0Compact[i] <= position) {
                    syndrome[position - h0Compact[i]] ^= 1;
                }
                else {
                    syndrome[this.r + position - h0Compact[i]] ^= 1;
                }
            }
        }
        else {
            for (int i = 0; i < this.halfWeight; ++i) {
                if (h1Compact[i] <= position - this.r) {
                    syndrome[position - this.r - h1Compact[i]] ^= 1;
                }
                else {
                    syndrome[this.r - h1Compact[i] + (position - this.r)] ^= 1;
                }
            }
        }
    }

    /// <summary>
    /// For r = 12323: used = 35 and shift = 29. The mask picks bits 35..63 of word 192, which lie
    /// past r; cefk moves them into the second half starting at word rWords, and they are then
    /// cleared from word 192.
    /// </summary>
    private void SplitAtR(ulong[] errorVector) {
        int used = this.r & 63;
        int shift = 64 - used;
        ulong mask = ulong.MaxValue << used;
        ulong last = errorVector[this.rWords - 1];
        ulong high = last & mask;
        BitOps.cefk(this.rWords, errorVector, this.rWords, shift, high);
        errorVector[this.rWords - 1] = last & ~mask;
    }

    /// <summary>
    /// For r = 12323: 8 * rBytes = 12328, so used = 40 and shift = 24. The carry returned by cefj
    /// is ORed into the last word of the first half.
    /// </summary>
    private void ToByteAligned(ulong[] errorVector) {
        int used = 8 * this.rBytes & 63;
        int shift = 64 - used;
        ulong carry = BitOps.cefj(this.rWords, errorVector, this.rWords, shift, 0UL);
        errorVector[this.rWords - 1] |= carry;
    }

    /// <summary>
    /// For r = 12323 the shift is 12328 - 12323 = 5. In the last word, bits below used are kept,
    /// bits from used upward are taken from last shifted right by shift, and cefj's carry is ORed
    /// in.
    /// </summary>
    private void FromByteAligned(ulong[] errorVector) {
        int used = this.r & 63;
        int shift = 8 * this.rBytes - this.r;
        ulong mask = ulong.MaxValue << used;
        ulong last = errorVector[this.rWords - 1];
        ulong carry = BitOps.cefj(this.rWords, errorVector, this.rWords, shift, 0UL);
        errorVector[this.rWords - 1] = last & ~mask | last >> shift & mask | carry;
    }
}
