/*
 * Keccak sponge hash over a 1600-bit state held as 25 lanes of 64 bits. Input bytes collect in
 * dataQueue. Each time rate bits are queued, they are XORed into the state and the 24-round
 * permutation runs. ReadBlock pads the last partial block, switches to squeezing, copies
 * digestBits of output, then calls Close to reset, so the same object can hash again. After
 * padding, absorb calls throw until that reset. Clone and CopyFrom copy the whole sponge, so a
 * hash in progress can be forked.
 */
using System;

internal class KeccakDigest : ByteWriter3, IChainable
{
    /// <summary>
    /// The default of 288 bits gives a rate of 1600 - 576 = 1024 bits, which is 128 bytes.
    /// </summary>
    public KeccakDigest()
        : this(288)
    {
    }

    /// <summary>
    /// The lanes are indexed x + 5y. Theta combines columns a00, a05, …, and chi works along rows
    /// a00 to a04.
    /// </summary>
    private readonly ulong[] state = new ulong[25];
    /// <summary>
    /// Block size in bits; InitSponge keeps it a positive multiple of 64 below 1600.
    /// </summary>
    protected int rate;
    /// <summary>
    /// While absorbing, this counts the input bits queued in dataQueue. While squeezing, it counts
    /// the output bits not yet handed out at the tail of dataQueue.
    /// </summary>
    protected int pendingBits;
    protected internal int digestBits;
    /// <summary>
    /// 192 bytes is enough for the largest rate, 1344 bits (168 bytes), which a 128-bit digest
    /// uses.
    /// </summary>
    protected byte[] dataQueue = new byte[192];
    protected bool squeezing;

    public KeccakDigest(int bitLength)
    {
        Init(bitLength);
    }

    /// <summary>
    /// CopyState copies into this object's own arrays, so the two digests do not share buffers.
    /// </summary>
    public KeccakDigest(KeccakDigest source)
    {
        CopyState(source);
    }

    //Keccak round constants
    private static readonly ulong[] RoundConstants =
    {
        0x0000000000000001UL, 0x0000000000008082UL, 0x800000000000808aUL,
        0x8000000080008000UL, 0x000000000000808bUL, 0x0000000080000001UL,
        0x8000000080008081UL, 0x8000000000008009UL, 0x000000000000008aUL,
        0x0000000000000088UL, 0x0000000080008009UL, 0x000000008000000aUL,
        0x000000008000808bUL, 0x800000000000008bUL, 0x8000000000008089UL,
        0x8000000000008003UL, 0x8000000000008002UL, 0x8000000000000080UL,
        0x000000000000800aUL, 0x800000008000000aUL, 0x8000000080008081UL,
        0x8000000000008080UL, 0x0000000080000001UL, 0x8000000080008008UL
    };

    private void CopyState(KeccakDigest source)
    {
        Array.Copy(source.state, 0, state, 0, source.state.Length);
        Array.Copy(source.dataQueue, 0, dataQueue, 0, source.dataQueue.Length);
        rate = source.rate;
        pendingBits = source.pendingBits;
        digestBits = source.digestBits;
        squeezing = source.squeezing;
    }

    // getAlgorithmName
    public virtual string Text()
    {
        // A 288-bit digest gives "Keccak-288".
        return "Keccak-" + digestBits.ToString();
    }

    // getMaxOutputSize
    public virtual int Offset()
    {
        // Digest length in bytes; 256 bits gives 32.
        return digestBits >> 3;
    }

    // update
    public virtual void WriteByte(byte input)
    {
        AbsorbByte(input);
    }

    // update
    public virtual void Write(byte[] input, int offset, int length)
    {
        AbsorbBytes(input, offset, length);
    }

    // doFinal
    public virtual int ReadBlock(byte[] output, int offset)
    {
        // output needs Offset() free bytes from offset. Close then re-initialises with the same
        // length, so the next input starts a new hash.
        Squeeze(output, offset, digestBits);
        Close();

        return Offset();
    }

    /// <summary>
    /// The low partialBits bits of partialByte become a final partial byte, which is padded along
    /// with the rest.
    /// </summary>
    protected virtual int DoFinalWithBits(byte[] output, int offset, byte partialByte, int partialBits)
    {
        if (partialBits > 0)
        {
            AbsorbBits((int)partialByte, partialBits);
        }

        Squeeze(output, offset, digestBits);
        Close();
        return Offset();
    }

    // reset
    public virtual void Close()
    {
        Init(digestBits);
    }

    /// <summary>
    /// Block size in bytes; 288 bits gives 1024 &gt;&gt; 3 = 128.
    /// </summary>
    public virtual int Remaining()
    {
        return rate >> 3;
    }

    private void Init(int bitLength)
    {
        switch (bitLength)
        {
            case 128:
            case 224:
            case 256:
            case 288:
            case 384:
            case 512:
                // The capacity is twice the output length; 256 gives a rate of 1600 - 512 = 1088
                // bits (136 bytes).
                InitSponge(1600 - (bitLength << 1));
                return;

            default:
                throw new ArgumentException("must be 128, 224, 256, 288, 384 or 512", "bitLength");
        }
    }

    private void InitSponge(int rateBits)
    {
        if (rateBits <= 0 || rateBits >= 1600 || (rateBits & 0x3F) != 0)
        {
            throw new InvalidOperationException("invalid rate value");
        }

        rate = rateBits;
        Array.Clear(state, 0, state.Length);
        ByteUtil.bxfv(dataQueue, 0);
        pendingBits = 0;
        squeezing = false;
        // Recomputed from the rate, this gives back the bit length passed to Init.
        digestBits = (1600 - rateBits) >> 1;
    }

    protected void AbsorbByte(byte data)
    {
        // More input is refused once the queue is off a byte boundary, as after AbsorbBits, or
        // once squeezing has started.
        if ((pendingBits & 0x07) != 0)
        {
            throw new InvalidOperationException("attempt to absorb while squeezing");
        }

        if (squeezing)
        {
            throw new InvalidOperationException("attempt to absorb with odd length queue");
        }

        dataQueue[pendingBits >> 3] = data;
        // A full queue is absorbed and emptied at once, so it never grows past rate bits.
        if ((pendingBits += 8) == rate)
        {
            this.KeccakAbsorb(dataQueue, 0);
            pendingBits = 0;
        }
    }

    protected void AbsorbBytes(byte[] data, int offset, int length)
    {
        if ((pendingBits & 0x07) != 0)
        {
            throw new InvalidOperationException("attempt to absorb while squeezing");
        }

        if (squeezing)
        {
            throw new InvalidOperationException("attempt to absorb with odd length queue");
        }

        // Feed in bytes until the queue is full at which point we absorb the queue
        int queueBytes = pendingBits >> 3;
        int rateBytes = rate >> 3;
        // Bytes still needed to fill the queue. For example, with rate 1088 (136 bytes), 100 bytes
        // queued and length 50: 36 bytes fill and absorb the queue, and 14 bytes are left queued.
        int partialBlock = rateBytes - queueBytes;
        // Input too short to complete a block is only queued.
        if (length < partialBlock)
        {
            Array.Copy(data, offset, dataQueue, queueBytes, length);
            pendingBits += length << 3;
            return;
        }

        int consumed = 0;
        // A partly filled queue is topped up and absorbed first, so the later blocks line up with
        // input offsets.
        if (queueBytes > 0)
        {
            Array.Copy(data, offset, dataQueue, queueBytes, partialBlock);
            consumed += partialBlock;
            KeccakAbsorb(dataQueue, 0);
        }

        // Whole blocks are absorbed directly from the input without copying.
        for (; consumed + rateBytes <= length; consumed += rateBytes)
        {
            this.KeccakAbsorb(data, offset + consumed);
        }

        // The leftover, fewer than rateBytes, starts a fresh queue.
        int remaining = length - consumed;
        Array.Copy(data, offset + consumed, dataQueue, 0, remaining);
        pendingBits = remaining << 3;
    }

    protected void AbsorbBits(int data, int bits)
    {
        if (bits < 1 || bits > 7)
        {
            throw new ArgumentException("must be in the range 1 to 7", "bits");
        }

        if ((pendingBits & 0x07) != 0)
        {
            throw new InvalidOperationException("attempt to absorb while squeezing");
        }

        if (squeezing)
        {
            throw new InvalidOperationException("attempt to absorb with odd length queue");
        }

        // Only the low bits are kept. The queue is then off a byte boundary, so padding is the
        // only step that can follow.
        int mask = (1 << bits) - 1;
        dataQueue[pendingBits >> 3] = (byte)(data & mask);
        pendingBits += bits;
    }

    private void PadAndSwitchToSqueezing()
    {
        // The first padding bit is set just after the last input bit.
        dataQueue[pendingBits >> 3] |= (byte)(1 << (pendingBits & 7));

        // If that bit completes the block, the block is absorbed with a permutation. Otherwise the
        // partial queue is XORed in without permuting, because Squeeze permutes before its first
        // output.
        if (++pendingBits == rate)
        {
            this.KeccakAbsorb(dataQueue, 0);
        }
        else
        {
            // Whole 64-bit words, then leftover bits. pendingBits 100 gives full 1 and partial 36.
            // The mask keeps queue bytes beyond the padding bit out of the state.
            int full = pendingBits >> 6, partial = pendingBits & 0x3F;
            int off = 0;
            for (int i = 0; i < full; ++i)
            {
                state[i] ^= ByteWordConverter.bxnr(dataQueue, off);
                off += 8;
            }

            if (partial > 0)
            {
                ulong mask = (1UL << partial) - 1UL;
                state[full] ^= ByteWordConverter.bxnr(dataQueue, off) & mask;
            }
        }

        // The closing padding bit is the top bit of the last lane in the rate. Rate 1088 gives
        // lane 1087 >> 6 = 16, bit 63, which is bit 1087 overall.
        state[(rate - 1) >> 6] ^= (1UL << 63);
        // From here pendingBits counts buffered output, and zero means none.
        pendingBits = 0;
        squeezing = true;
    }

    protected void Squeeze(byte[] output, int offset, long outputBits)
    {
        // Output is produced in whole bytes only.
        if ((outputBits & 7L) != 0)
        {
            throw new InvalidOperationException("outputLength not a multiple of 8");
        }

        if (!squeezing)
        {
            this.PadAndSwitchToSqueezing();
        }
        else if (pendingBits > 0)
        {
            var available = pendingBits;
            // Leftover output from an earlier squeeze sits at the tail of the block in dataQueue
            // and is handed out first.
            var queueOffset = (rate - pendingBits) >> 3;

            if (outputBits <= available)
            {
                Array.Copy(dataQueue, queueOffset, output, offset, (int)(outputBits >> 3));
                pendingBits -= (int)outputBits;
                return;
            }

            Array.Copy(dataQueue, queueOffset, output, offset, available >> 3);
            offset += available >> 3;
            outputBits -= available;
            pendingBits = 0; // All available bits exhausted
        }

        // Whole blocks of output are written straight from the state after each permutation.
        while (outputBits >= rate)
        {
            KeccakF1600(state);
            ByteWordConverter.bxnj(state, 0, rate >> 6, output, offset);
            offset += rate >> 3;
            outputBits -= rate;
        }

        // A final partial block goes through dataQueue, and its unused tail stays for later calls.
        // Rate 1088 with 256 bits: one permutation, 32 bytes copied, pendingBits 832.
        if (outputBits > 0L)
        {
            KeccakF1600(state);
            ByteWordConverter.bxnj(state, 0, rate >> 6, dataQueue, 0);
            Array.Copy(dataQueue, 0, output, offset, (int)(outputBits >> 3));
            pendingBits = rate - (int)outputBits;
        }
    }

    /// <summary>
    /// XORs rate/64 eight-byte words from data into the first lanes, then permutes. data must hold
    /// rate/8 bytes from offset.
    /// </summary>
    private void KeccakAbsorb(byte[] data, int offset)
    {
        int count = rate >> 6;
        for (int i = 0; i < count; ++i)
        {
            state[i] ^= ByteWordConverter.bxnr(data, offset);
            offset += 8;
        }

        KeccakF1600(state);
    }

    /// <summary>
    /// The 25 lanes are held in locals for all 24 rounds and written back once at the end. Each
    /// round runs the theta, rho-pi, chi and iota steps marked below.
    /// </summary>
    internal static void KeccakF1600(ulong[] A)
    {
        ulong C0, C1, C2, C3, C4, D0, D1, D2, D3, D4;

        ulong a00 = A[0];
        ulong a01 = A[1];
        ulong a02 = A[2];
        ulong a03 = A[3];
        ulong a04 = A[4];

        ulong a05 = A[5];
        ulong a06 = A[6];
        ulong a07 = A[7];
        ulong a08 = A[8];
        ulong a09 = A[9];

        ulong a10 = A[10];
        ulong a11 = A[11];
        ulong a12 = A[12];
        ulong a13 = A[13];
        ulong a14 = A[14];

        ulong a15 = A[15];
        ulong a16 = A[16];
        ulong a17 = A[17];
        ulong a18 = A[18];
        ulong a19 = A[19];

        ulong a20 = A[20];
        ulong a21 = A[21];
        ulong a22 = A[22];
        ulong a23 = A[23];
        ulong a24 = A[24];

        for (int i = 0; i < 24; i++)
        {
            // theta
            C0 = a00 ^ a05 ^ a10 ^ a15 ^ a20;
            C1 = a01 ^ a06 ^ a11 ^ a16 ^ a21;
            C2 = a02 ^ a07 ^ a12 ^ a17 ^ a22;
            C3 = a03 ^ a08 ^ a13 ^ a18 ^ a23;
            C4 = a04 ^ a09 ^ a14 ^ a19 ^ a24;
            // Each D value joins the parities of the two neighbouring columns, and is then XORed
            // into every lane of its column.
            D0 = C4 ^ BitOps2.eezl(C1, 1);
            D1 = C0 ^ BitOps2.eezl(C2, 1);
            D2 = C1 ^ BitOps2.eezl(C3, 1);
            D3 = C2 ^ BitOps2.eezl(C4, 1);
            D4 = C3 ^ BitOps2.eezl(C0, 1);

            a00 ^= D0;
            a05 ^= D0;
            a10 ^= D0;
            a15 ^= D0;
            a20 ^= D0;

            a01 ^= D1;
            a06 ^= D1;
            a11 ^= D1;
            a16 ^= D1;
            a21 ^= D1;

            a02 ^= D2;
            a07 ^= D2;
            a12 ^= D2;
            a17 ^= D2;
            a22 ^= D2;

            a03 ^= D3;
            a08 ^= D3;
            a13 ^= D3;
            a18 ^= D3;
            a23 ^= D3;

            a04 ^= D4;
            a09 ^= D4;
            a14 ^= D4;
            a19 ^= D4;
            a24 ^= D4;

            // rho pi
            C0 = BitOps2.eezl(a01, 1);
            a01 = BitOps2.eezl(a06, 44);
            a06 = BitOps2.eezl(a09, 20);
            a09 = BitOps2.eezl(a22, 61);
            a22 = BitOps2.eezl(a14, 39);
            a14 = BitOps2.eezl(a20, 18);
            a20 = BitOps2.eezl(a02, 62);
            a02 = BitOps2.eezl(a12, 43);
            a12 = BitOps2.eezl(a13, 25);
            a13 = BitOps2.eezl(a19, 8);
            a19 = BitOps2.eezl(a23, 56);
            a23 = BitOps2.eezl(a15, 41);
            a15 = BitOps2.eezl(a04, 27);
            a04 = BitOps2.eezl(a24, 14);
            a24 = BitOps2.eezl(a21, 2);
            a21 = BitOps2.eezl(a08, 55);
            a08 = BitOps2.eezl(a16, 45);
            a16 = BitOps2.eezl(a05, 36);
            a05 = BitOps2.eezl(a03, 28);
            a03 = BitOps2.eezl(a18, 21);
            a18 = BitOps2.eezl(a17, 15);
            a17 = BitOps2.eezl(a11, 10);
            a11 = BitOps2.eezl(a07, 6);
            a07 = BitOps2.eezl(a10, 3);
            // a01's value was saved in C0 before a01 was overwritten, and it closes the cycle here
            // in a10.
            a10 = C0;

            // chi
            C0 = a00 ^ (~a01 & a02);
            // C0 and C1 hold the new a00 and a01, because the last two updates in each row still
            // read the old values.
            C1 = a01 ^ (~a02 & a03);
            a02 ^= ~a03 & a04;
            a03 ^= ~a04 & a00;
            a04 ^= ~a00 & a01;
            a00 = C0;
            a01 = C1;

            C0 = a05 ^ (~a06 & a07);
            C1 = a06 ^ (~a07 & a08);
            a07 ^= ~a08 & a09;
            a08 ^= ~a09 & a05;
            a09 ^= ~a05 & a06;
            a05 = C0;
            a06 = C1;

            C0 = a10 ^ (~a11 & a12);
            C1 = a11 ^ (~a12 & a13);
            a12 ^= ~a13 & a14;
            a13 ^= ~a14 & a10;
            a14 ^= ~a10 & a11;
            a10 = C0;
            a11 = C1;

            C0 = a15 ^ (~a16 & a17);
            C1 = a16 ^ (~a17 & a18);
            a17 ^= ~a18 & a19;
            a18 ^= ~a19 & a15;
            a19 ^= ~a15 & a16;
            a15 = C0;
            a16 = C1;

            C0 = a20 ^ (~a21 & a22);
            C1 = a21 ^ (~a22 & a23);
            a22 ^= ~a23 & a24;
            a23 ^= ~a24 & a20;
            a24 ^= ~a20 & a21;
            a20 = C0;
            a21 = C1;

            // iota
            a00 ^= RoundConstants[i];
        }

        A[0] = a00;
        A[1] = a01;
        A[2] = a02;
        A[3] = a03;
        A[4] = a04;

        A[5] = a05;
        A[6] = a06;
        A[7] = a07;
        A[8] = a08;
        A[9] = a09;

        A[10] = a10;
        A[11] = a11;
        A[12] = a12;
        A[13] = a13;
        A[14] = a14;

        A[15] = a15;
        A[16] = a16;
        A[17] = a17;
        A[18] = a18;
        A[19] = a19;

        A[20] = a20;
        A[21] = a21;
        A[22] = a22;
        A[23] = a23;
        A[24] = a24;
    }

    public virtual IChainable Clone()
    {
        // Returns an independent copy, so hashing can continue on both objects separately.
        return new KeccakDigest(this);
    }

    public virtual void CopyFrom(IChainable other)
    {
        // The cast throws when other is not a KeccakDigest.
        CopyState((KeccakDigest)other);
    }
}
