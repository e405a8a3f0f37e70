/*
 * Runs array arithmetic for one algorithm description: Encode derives a key pair and a byte layout
 * from data, Transform merges two encoders with a key, and Seal rebuilds output from data and a
 * key. Each working value is a fresh encoder whose 16-bit diec entries wrap modulo 65536, and
 * Seal's checks fold into one 0-or-1 flag that is returned rather than thrown.
 */
using System;
internal sealed class BlockTransformer
{
    private readonly AlgorithmImpl algorithm;
    private readonly CodecDecoder decoder;
    internal BlockTransformer(AlgorithmImpl algorithm)
    {
        this.algorithm = algorithm;
        decoder = new CodecDecoder(algorithm);
    }

    internal ByteKeyPair Encode(byte[] data)
    {
        int symbolCount = algorithm.GetSymbolCount();
        byte[] output = new byte[algorithm.GetTotalByteCount()];
        Encoder product = algorithm.CreateEncoder();
        Encoder inverse = algorithm.CreateEncoder();
        Encoder temp = algorithm.CreateEncoder();
        CodecSplit split = (CodecSplit)decoder.dnbx(data);
        Encoder first = split.aini();
        Encoder second = split.ainj();
        product.bbpq(first);
        first.diee(output, 0);
        product.diee(output, algorithm.GetGroupCount());
        first.dieg();
        second.dieg();
        if ((object)algorithm is CodecKind)
        {
            // Walks downward so each step reads diec[i - 1] before it is overwritten. Example with
            // entries [1, 2, 0]: index 2 becomes 3 × (2 − 0) = 6, index 1 becomes 3 × (1 − 2) =
            // −3, stored as 65533, and index 0 becomes −3, also 65533.
            for (int i = symbolCount - 1; i > 0; i--)
            {
                second.diec[i] = (ushort)(3 * (second.diec[i - 1] - second.diec[i]));
            }
            second.diec[0] = (ushort)(-(3 * second.diec[0]));
        }
        else
        {
            for (int i = 0; i < symbolCount; i++)
            {
                second.diec[i] = (ushort)(3 * second.diec[i]);
            }
        }
        product.diee(second, first);
        inverse.bbpp(product);
        temp.diee(inverse, first);
        product.dief(temp, first);
        byte[] packed = product.bbpn(output.Length - 2 * algorithm.GetGroupCount());
        System.Array.Copy(packed, 0, output, 2 * algorithm.GetGroupCount(), packed.Length);
        temp.diee(inverse, second);
        product.diee(temp, second);
        return new ByteKeyPair(product.dief(algorithm.GetIndexByteCount()), output);
    }

    internal byte[] Transform(Encoder left, Encoder right, byte[] key)
    {
        Encoder buffer = algorithm.CreateEncoder();
        Encoder result = algorithm.CreateEncoder();
        buffer.dief(key);
        result.diee(left, buffer);
        buffer.bbpn(right);
        for (int i = 0; i < algorithm.GetSymbolCount(); i++)
        {
            result.diec[i] += buffer.diec[i];
        }
        return result.dief(algorithm.GetDataBytes());
    }

    internal CheckResult Seal(byte[] data, byte[] key)
    {
        int failure = 0;
        byte[] output = new byte[algorithm.GetGroupBytes()];
        Encoder message = algorithm.CreateEncoder();
        Encoder keyPart = algorithm.CreateEncoder();
        Encoder temp = algorithm.CreateEncoder();
        Encoder result = algorithm.CreateEncoder();
        message.dief(data);
        keyPart.dieg(key);
        keyPart.dieg();
        temp.diee(message, keyPart);
        keyPart.dief(temp);
        temp.dieg(ByteUtil.bxfw(key, algorithm.GetGroupCount(), key.Length));
        result.dieg(keyPart, temp);
        result.diee(output, algorithm.GetGroupCount());
        // Each check yields 0 or 1 and is ORed in, so one failing check sets the flag while the
        // remaining checks still run.
        failure = 0 | CheckTrailingBits(data);
        if ((object)algorithm is LayoutBlockBase)
        {
            failure |= CheckWeights((FieldVector)(object)result);
        }
        keyPart.bbpn(result);
        for (int i = 0; i < algorithm.GetSymbolCount(); i++)
        {
            message.diec[i] -= keyPart.diec[i];
        }
        temp.bbpn(ByteUtil.bxfw(key, 2 * algorithm.GetGroupCount(), key.Length));
        result.dief(message, temp);
        failure |= CheckCoefficients(result);
        result.dieh();
        result.diee(output, 0);
        return new CheckResult(output, failure);
    }

    private int CheckTrailingBits(byte[] data)
    {
        int last = algorithm.GetDataBytes() - 1;
        ushort bits = data[last];
        // Subtraction binds before the shift, so the mask is 255 << (8 − r) with r = (bit depth ×
        // max index) mod 8, keeping the top r bits of the last byte; r = 3 gives 0xE0 within the
        // byte, and r = 0 gives 0xFF00, which misses the byte entirely.
        bits &= (ushort)(255 << 8 - (7 & algorithm.GetBitDepth() * algorithm.GetMaxIndex()));
        // ~bits + 1 is −bits as an int, and negating any value from 1 to 255 leaves bit 15 set, so
        // this is 1 for any nonzero masked bits and 0 otherwise.
        return 1 & ((~bits + 1) >> 15);
    }

    private int CheckCoefficients(Encoder values)
    {
        int failure = 0;
        // i-- != 0 tests before decrementing, so the body sees indices count − 2 down to 0; the
        // last entry is handled after the loop and must be exactly 0.
        for (int i = algorithm.GetSymbolCount() - 1; i-- != 0;)
        {
            ushort coefficient = values.diec[i];
            failure |= (coefficient + 1) & (algorithm.GetPaletteSize() - 4);
            failure |= (coefficient + 2) & 4;
        }
        failure |= values.diec[algorithm.GetSymbolCount() - 1];
        // Same negation trick on 32 bits: any nonzero, non-negative total becomes 1.
        return 1 & ((~failure + 1) >> 31);
    }

    private int CheckWeights(FieldVector values)
    {
        int failure = 0;
        ushort ones = 0;
        ushort twos = 0;
        for (int i = 0; i < algorithm.GetSymbolCount() - 1; i++)
        {
            ones += (ushort)(values.diec[i] & 1);
            twos += (ushort)(values.diec[i] & 2);
        }
        // Bit 1 of each entry adds 2 to twos, so ones must equal twos / 2 and twos must equal
        // ComputeDataBytes. Example: three entries of 1 and three of 2 give ones 3 and twos 6,
        // passing only if ComputeDataBytes is 6.
        failure |= (ushort)(ones ^ (twos >> 1));
        failure |= twos ^ ((LayoutBlockBase)(object)algorithm).ComputeDataBytes();
        return 1 & ((~failure + 1) >> 31);
    }
}
