/*
 * Computes SHA-3 digests of 224, 256, 384 or 512 bits on top of KeccakPermutation. The instance
 * path validates the size in the constructor, calls bfea(2, 2) in Finish, and in AbsorbBits
 * appends two suffix bits after any partial byte before handing off to the base class. The static
 * Absorb hashes a whole message of ulong words in one call. It absorbs full rate blocks, adds the
 * padding to the last partial block, permutes once more and copies the digest out little-endian.
 */
using System;

internal sealed class Sha3Digest : KeccakPermutation
{
    /// <summary>
    /// Defaults to a 256-bit digest.
    /// </summary>
    public Sha3Digest()
        : this(256)
    {
    }

    public Sha3Digest(int bitLength)
        : base(ValidateBitLength(bitLength))
    {
    }

    public Sha3Digest(Sha3Digest source)
        : base(source)
    {
    }

    /// <summary>
    /// bitLength must be a whole number of bytes and outputBits one of the four sizes. Both checks
    /// run before the state is created.
    /// </summary>
    internal static void Absorb(ulong[] input, int inputOffset, int bitLength, byte[] output, int outputOffset, int outputBits)
    {
        // Rounds up to whole 64-bit words, so 72 bits gives 2 words. The offset must leave that
        // many words in the input.
        int inputWords = (bitLength + 63) >> 6;
        ArgumentChecks.daag(inputOffset > input.Length - inputWords, StringTable2.Lookup(-2076846701));
        int outputBytes = (outputBits + 7) >> 3;
        ArgumentChecks.daah(output, outputOffset, outputBytes, StringTable2.Lookup(-2076847580));
        if ((bitLength & 7) != 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077999377));
        }
        switch (outputBits)
        {
            case 224:
            case 256:
            case 384:
            case 512:
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077999388));
        }

        // The rate is 1600 minus twice the digest size. For 256 that is 1088 bits, or 17 words;
        // for 512 it is 576 bits, or 9 words.
        int rate = 1600 - (outputBits << 1);
        int rateWords = rate >> 6;
        ulong[] state = new ulong[25];
        // Each full rate block advances the offset by rateWords and is followed by one
        // permutation. A message that is an exact multiple of the rate leaves bitLength at 0 and
        // pads an empty block.
        while (bitLength >= rate)
        {
            ArrayFactory.ahoi(rateWords, input, inputOffset, state, 0);
            inputOffset += rateWords;
            bitLength -= rate;
            KeccakPermutation.bfea(state);
        }

        int fullWords = bitLength >> 6;
        int remainingBits = bitLength & 63;
        ArrayFactory.ahoi(fullWords, input, inputOffset, state, 0);
        // The value 6 places the SHA-3 suffix bits 0,1 and the first padding 1 bit in the lowest
        // bits, or just above the message bits when a partial word remains. For example, with 40
        // leftover bits the padding becomes 6 << 40, with the low 40 bits of the next input word
        // kept beneath it.
        ulong padding = 6UL;
        if (remainingBits != 0)
        {
            padding <<= remainingBits;
            padding |= input[inputOffset + fullWords] & ~(ulong.MaxValue << remainingBits);
        }
        state[fullWords] ^= padding;
        // The closing padding bit is the top bit of the last rate word, as pad10*1 requires.
        state[rateWords - 1] ^= 0x8000000000000000UL;
        KeccakPermutation.bfea(state);

        // A 224-bit digest takes 3 whole words plus a 32-bit tail, because 224 & 32 is nonzero;
        // the other sizes are whole words only.
        int outputWords = outputBits >> 6;
        EndianBitConverter.WriteUInt64RangeLittleEndian(state, 0, outputWords, output, outputOffset);
        if ((outputBits & 32) != 0)
        {
            EndianBitConverter.WriteUInt32LittleEndianAt((uint)state[outputWords], output, outputOffset + (outputWords << 3));
        }
    }

    /// <summary>
    /// Runs inside constructor chaining, so any size other than the four listed throws
    /// ArgumentException before the base constructor runs.
    /// </summary>
    private static int ValidateBitLength(int bitLength)
    {
        switch (bitLength)
        {
            case 224:
            case 256:
            case 384:
            case 512:
                return bitLength;
            default:
                throw new ArgumentException(bitLength.ToString() + StringTable2.Lookup(-2078002927), StringTable2.Lookup(-2078002894));
        }
    }

    public override string AlgorithmName
    {
        get { return StringTable2.Lookup(-2078002897) + bfdy.ToString(); }
    }

    public override int Finish(byte[] output, int outputOffset)
    {
        this.bfea(2, 2);
        return base.Finish(output, outputOffset);
    }

    /// <summary>
    /// partialBits must be 0-7. The bits 0 then 1 are placed just above the partial bits, and if
    /// that reaches 8 bits a full byte goes to bfea first. For example, partialBits 7 gives 9 bits:
    /// the low byte is sent and 1 bit of value 1 is passed on. With partialBits 6, exactly one byte
    /// is sent and 0 bits remain.
    /// </summary>
    protected override int AbsorbBits(byte[] output, int outputOffset, byte partialByte, int partialBits)
    {
        if (partialBits < 0 || partialBits > 7)
        {
            throw new ArgumentException(StringTable2.Lookup(-2078002853), StringTable2.Lookup(-2078002822));
        }
        int finalInput = (partialByte & ((1 << partialBits) - 1)) | (2 << partialBits);
        int finalBits = partialBits + 2;
        if (finalBits >= 8)
        {
            this.bfea((byte)finalInput);
            finalBits -= 8;
            finalInput >>= 8;
        }
        return base.AbsorbBits(output, outputOffset, (byte)finalInput, finalBits);
    }

    public override INodeCloner Clone()
    {
        return new Sha3Digest(this);
    }
}
