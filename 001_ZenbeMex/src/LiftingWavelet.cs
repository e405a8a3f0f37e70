/// <summary>
/// Integer lifting transform over one strided run of x samples, written as a predict pass that
/// fills em with differences and an update pass that fills f with smoothed values. AddBlock
/// predicts the odd positions from their even neighbours and then updates the evens. SubtractBlock
/// predicts the even positions and updates the odds. At both ends a missing neighbour is mirrored
/// from the existing one. The constant getters report fixed parameters, and the two arrays hold
/// 3-tap and 5-tap filter coefficients.
/// </summary>
internal sealed class LiftingWavelet : IntArrayOperation
{
    public override int GetColumnCount()
    {
        return 2;
    }

    public override int GetCellCount()
    {
        return 2;
    }

    public override int GetPadding()
    {
        return 1;
    }

    public override int GetRowCount()
    {
        return 1;
    }

    public override int GetMargin()
    {
        return 1;
    }

    public override int GetOffset()
    {
        return 1;
    }

    public override int GetIndent()
    {
        return 2;
    }

    public override int GetSpacing()
    {
        return 2;
    }

    public override int GetDepth()
    {
        return mai.cttu;
    }

    public override bool IsMerged()
    {
        return true;
    }

    public override int GetKernelLength()
    {
        return 1;
    }

    private static readonly float[] forwardCoefficients = new float[]
    {
        0.5f,
        1.0f,
        0.5f
    };
    private static readonly float[] inverseCoefficients = new float[]
    {
        -0.125f,
        -0.25f,
        0.75f,
        -0.25f,
        -0.125f
    };
    public LiftingWavelet() : base()
    {
    }

    public override void AddBlock(int[] d, int e, int x, int y, int[] f, int by, int bx, int[] em, int id, int idx)
    {
        int i1;
        int i2;
        int i3;
        int i4;
        // Inputs are read at e + k*y, so i5 steps two samples; differences go to em from id with
        // stride idx, and smoothed values go to f from by with stride bx.
        int i5 = 2 * y;
        i1 = e + y;
        i3 = id;
        i4 = 1;
        for (; i4 < x - 1; i4 += 2)
        {
            // Addition binds tighter than shift in C#, so the whole neighbour sum is halved with
            // floor. For example, samples 4, 7, 10 give 7 - (14 >> 1) = 0.
            em[i3] = d[i1] - (d[i1 - y] + d[i1 + y] >> 1);
            i1 += i5;
            i3 += idx;
        }
        // With an even count the last odd sample has only a left neighbour, mirrored as 2 * left
        // >> 1.
        if (x % 2 == 0)
        {
            em[i3] = d[i1] - (2 * d[i1 - y] >> 1);
        }

        i1 = e;
        i2 = by;
        i3 = id;
        if (x > 1)
        {
            // (em + 1) >> 1 equals (2 * em + 2) >> 2, the mirrored form for the first sample's
            // single difference; one sample alone is copied.
            f[i2] = d[i1] + (em[i3] + 1 >> 1);
        }
        else
        {
            f[i2] = d[i1];
        }

        i1 += i5;
        i2 += bx;
        i3 += idx;
        i4 = 2;
        for (; i4 < x - 1; i4 += 2)
        {
            // Adds the rounded quarter of both adjacent differences; for example, differences 2
            // and 3 add (7) >> 2 = 1.
            f[i2] = d[i1] + (em[i3 - idx] + em[i3] + 2 >> 2);
            i1 += i5;
            i2 += bx;
            i3 += idx;
        }
        // An odd count above 2 leaves a last even sample whose right difference is missing, so the
        // left one is doubled.
        if (x % 2 == 1 && x > 2)
        {
            f[i2] = d[i1] + (2 * em[i3 - idx] + 2 >> 2);
        }
    }

    public override void SubtractBlock(int[] d, int e, int x, int y, int[] f, int by, int bx, int[] em, int id, int idx)
    {
        int i1;
        int i2;
        int i3;
        int i4;
        int i5 = 2 * y;
        i1 = e;
        i3 = id;
        if (x > 1)
        {
            // The first even sample is predicted from its right neighbour mirrored, giving d0 -
            // d1; a single sample is doubled instead.
            em[i3] = d[i1] - d[i1 + y];
        }
        else
        {
            em[i3] = d[i1] << 1;
        }

        i1 += i5;
        i3 += idx;
        if (x > 3)
        {
            i2 = 2;
            for (; i2 < x - 1; i2 += 2)
            {
                em[i3] = d[i1] - (d[i1 - y] + d[i1 + y] >> 1);
                i1 += i5;
                i3 += idx;
            }
        }
        if (x % 2 == 1 && x > 1)
        {
            // An odd count leaves a final even sample with only a left neighbour.
            em[i3] = d[i1] - d[i1 - y];
        }

        i1 = e + y;
        i4 = by;
        i3 = id;
        i2 = 1;
        for (; i2 < x - 1; i2 += 2)
        {
            // Odd samples add the rounded quarter of the differences on either side; with an even
            // count the last one doubles its left difference.
            f[i4] = d[i1] + (em[i3] + em[i3 + idx] + 2 >> 2);
            i1 += i5;
            i4 += bx;
            i3 += idx;
        }
        if (x > 1 && x % 2 == 0)
        {
            f[i4] = d[i1] + (2 * em[i3] + 2 >> 2);
        }
    }

    public override float[] GetForwardCoefficients()
    {
        return forwardCoefficients;
    }

    public override float[] GetInverseCoefficients()
    {
        return inverseCoefficients;
    }

    public override bool ComputeOffset(int d, int e, int x)
    {
        if (x % 2 == 0)
        {
            if (d >= 2 && e >= 1)
            {
                return true;
            }
            return false;
        }
        if (d >= 2 && e >= 2)
        {
            return true;
        }
        return false;
    }

    public override bool Equals(object d)
    {
        return object.ReferenceEquals(d, this) || d is LiftingWavelet;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076536790);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
