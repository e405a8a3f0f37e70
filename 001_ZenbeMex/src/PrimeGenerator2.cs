/// <summary>
/// FindPrime hands its arguments to Sample. Sample splits d into an integer part and a fraction,
/// then repeats rounds that draw from the shared BitSource, build a value with the ModularRing, and
/// test it in AcceptSample. Once AcceptSample returns 1, the round's offset is added to the integer
/// part and returned.
/// </summary>
internal sealed class PrimeGenerator2
{
    private BitSource bitSource;
    private KeyBlock scale;
    private ModularRing ring;

    internal PrimeGenerator2(BitSource n, KeyBlock g, ModularRing z)
    {
        bitSource = n;
        scale = g;
        ring = z;
    }

    internal int FindPrime(KeyBlock d, KeyBlock e)
    {
        return Sample(d, e);
    }

    private int SampleBase(BitSource d)
    {
        uint[] table = new uint[]
        {
            10745844u, 3068844u, 3741698u, 5559083u, 1580863u, 8248194u, 2260429u, 13669192u, 2736639u,
            708981u, 4421575u, 10046180u, 169348u, 7122675u, 4136815u, 30538u, 13063405u, 7650655u,
            4132u, 14505003u, 7826148u, 417u, 16768101u, 11363290u, 31u, 8444042u, 8086568u,
            1u, 12844466u, 265321u, 0u, 1232676u, 13644283u, 0u, 38047u, 9111839u,
            0u, 870u, 6138264u, 0u, 14u, 12545723u, 0u, 0u, 3104126u,
            0u, 0u, 28824u, 0u, 0u, 198u, 0u, 0u, 1u
        };
        ulong low = d.aejy();
        uint high = d.aejz();
        // The 64-bit low word is split into two 24-bit limbs. part2 takes low's top 16 bits with
        // high shifted in above them.
        uint part0 = (uint)low & 16777215u;
        uint part1 = (uint)(low >> 24) & 16777215u;
        uint part2 = (uint)(low >> 48) | high << 16;
        int count = 0;
        for (int index = 0; index < table.Length; index += 3)
        {
            // Compares the sample against each three-entry row limb by limb, low limb first, using
            // the sign bit of each subtraction as a borrow with no branch. count adds 1 for every
            // row where the final borrow is set.
            uint borrow = part0 - table[index + 2] >> 31;
            borrow = part1 - table[index + 1] - borrow >> 31;
            borrow = part2 - table[index] - borrow >> 31;
            count += (int)borrow;
        }
        return count;
    }

    private int AcceptSample(BitSource d, KeyBlock e, KeyBlock x)
    {
        int shift = (int)ring.epvu(ring.epvu(e, ring.epuz));
        KeyBlock fraction = ring.epvt(e, ring.epvu(ring.epvs((long)shift), ring.epuy));
        uint capped = (uint)shift;
        // Clamps shift to 63 without branching. For 70, 63u - 70 wraps with its top bit set, the
        // mask becomes all ones and capped becomes 63. For 10, the mask is zero and capped stays
        // 10.
        capped ^= (uint)((long)(capped ^ 63u) & -(long)(63u - capped >> 31));
        shift = (int)capped;
        ulong threshold = (ring.epvx(fraction, x) << 1) - 1ul >> shift;
        int bits = 64;
        uint difference;
        // Draws one value per round and compares it with the next byte of threshold, from the high
        // byte down. It stops at the first nonzero difference or after the lowest byte, and the
        // result is that difference's sign bit.
        do
        {
            bits -= 8;
            difference = d.aejz() - ((uint)(threshold >> bits) & 255u);
        }
        while (difference == 0u && bits > 0);
        return (int)(difference >> 31);
    }

    private int Sample(KeyBlock d, KeyBlock e)
    {
        int integerPart = (int)ring.epvt(d);
        KeyBlock fraction = ring.epvt(d, ring.epvs((long)integerPart));
        KeyBlock scaleInverse = ring.epvw(ring.epvy(e));
        KeyBlock ratio = ring.epvu(e, scale);
        int offset;
        KeyBlock exponent;
        do
        {
            int magnitude = SampleBase(bitSource);
            uint sign = bitSource.aejz() & 1u;
            // Sign 0 gives -magnitude and sign 1 gives 1 + magnitude, so magnitude 2 yields -2 or
            // 3.
            offset = (int)sign + (((int)sign << 1) - 1) * magnitude;
            exponent = ring.epvu(ring.epvy(ring.epvt(ring.epvs((long)offset), fraction)), scaleInverse);
            exponent = ring.epvt(exponent, ring.epvu(ring.epvs((long)(magnitude * magnitude)), ring.epvp));
        }
        while (AcceptSample(bitSource, exponent, ratio) == 0);
        return integerPart + offset;
    }
}
