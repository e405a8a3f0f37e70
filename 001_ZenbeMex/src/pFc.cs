/*
 * A jFc subclass that accepts only 128 or 256 as its size. Before calling T for output, it passes
 * the value 15 with a count of 4 to M.
 */
using System;

internal class pFc : jFc, eFc, gFc
{
    public pFc()
        : this(128)
    {
    }

    public pFc(int bitLength)
        : base(create(bitLength))
    {
    }

    public pFc(pFc source)
        : base(source)
    {
    }

    /// <summary>
    /// Any other size throws ArgumentException before the base constructor runs.
    /// </summary>
    private static int create(int bitLength)
    {
        switch (bitLength)
        {
        case 128:
        case 256:
            return bitLength;
        default:
            throw new ArgumentException(bitLength.ToString() + YFP.O(-744786806), YFP.O(-744786839));
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string gFciFd()
    {
        return YFP.O(-744786852) + this.B.ToString();
    }

    /// <summary>
    /// The default output length in bytes is B shifted right by 2, so B = 256 gives 64.
    /// </summary>
    public override int gFciFv()
    {
        return this.B >> 2;
    }

    public override int gFciFB(byte[] output, int outOff)
    {
        return eFciFd(output, outOff, gFciFv());
    }

    /// <summary>
    /// Calls gFciFb after producing output, which eFciFv on its own does not do.
    /// </summary>
    public virtual int eFciFd(byte[] output, int outOff, int outLen)
    {
        BFc.t(output, outOff, outLen, YFP.O(-744788214));
        int result = eFciFv(output, outOff, outLen);
        gFciFb();
        return result;
    }

    public virtual int eFciFv(byte[] output, int outOff, int outLen)
    {
        BFc.t(output, outOff, outLen, YFP.O(-744788214));
        // The call with 15 and 4 is made only while b is false.
        if (!this.b)
        {
            this.M(15, 4);
        }
        // outLen is widened to long before the shift to bits, so large byte counts do not overflow
        // int.
        this.T(output, outOff, (long)outLen << 3);
        return outLen;
    }

    protected override int jFciFY(byte[] output, int outOff, byte partialByte, int partialBits)
    {
        return pFciFv(output, outOff, gFciFv(), partialByte, partialBits);
    }

    protected virtual int pFciFv(byte[] output, int outOff, int outLen, byte partialByte, int partialBits)
    {
        if (partialBits < 0 || partialBits > 7)
        {
            throw new ArgumentException(YFP.O(-744786068), YFP.O(-744786880));
        }
        // Example: partialBits 5 and partialByte 22 give 22 | 480 = 502 with 9 bits, so byte 246
        // goes to e and M gets value 1 with a count of 1.
        int finalInput = (partialByte & ((1 << partialBits) - 1)) | (15 << partialBits);
        int finalBits = partialBits + 4;
        if (finalBits >= 8)
        {
            this.e((byte)finalInput);
            finalBits -= 8;
            finalInput >>= 8;
        }
        if (finalBits > 0)
        {
            this.M(finalInput, finalBits);
        }
        this.T(output, outOff, (long)outLen << 3);
        gFciFb();
        return outLen;
    }

    public override XFc XFciFd()
    {
        return new pFc(this);
    }
}
