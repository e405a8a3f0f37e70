/*
 * Runs an in-place radix-2 fast Fourier transform over the Complex array given to the constructor.
 * The array is kept by reference, so the caller's array is overwritten. Transform first checks
 * that the length is a power of two. It then reorders the elements into bit-reversed order and
 * runs butterfly stages whose span doubles each pass. The forward flag picks the sign of the
 * twiddle angle. When Normalize is set, the result is finally scaled by 1/sqrt(n).
 */
using System;
using Complex = SelneNo.ImageFilters.ComplexUtils.Complex;

internal abstract class FourierTransform : TransformBase2
{
    protected readonly Complex[] Coefficients;

    public FourierTransform(Complex[] source)
    {
        this.Coefficients = source;
    }

    private bool toNormalizeAfter;

    public bool Normalize()
    {
        return toNormalizeAfter;
    }

    public void SetNormalize(bool value)
    {
        toNormalizeAfter = value;
    }

    public void Transform(bool forward)
    {
        var length = this.Coefficients.Length;
        // n & (n - 1) clears the lowest set bit, so the result is zero only for powers of two and
        // for 0. For example, 8 & 7 = 0 passes while 6 & 5 = 4 throws. A length of 0 passes and
        // changes nothing.
        if ((length & length - 1) != 0)
        {
            throw new ArgumentException(nameof(length) + "(" + length + ") must be a power of 2");
        }

        if (length > 1)
        {
            // Receives half the length, since the permutation handles both halves in each step.
            BitReversePermute(length / 2);
        }

        var angleNumerator = forward ? 1 : -1;
        for (var halfSign = 1; length > halfSign; halfSign = 2 * halfSign)
        {
            var sign = 2 * halfSign;
            var angle = angleNumerator * Math.PI / halfSign;
            var gStep = 1.0;
            var lStep = 0.0;
            var x1 = Math.Cos(angle);
            var x2 = Math.Sin(angle);
            for (var member1 = 0; member1 < (sign / 2); ++member1)
            {
                for (var member2 = member1; member2 < length; member2 += sign)
                {
                    var member2sign = member2 + sign / 2;
                    var e2 = Coefficients[member2sign];
                    var e1 = Coefficients[member2];
                    // (x, y) is e2 multiplied by the current twiddle factor gStep + i·lStep, and
                    // the butterfly then stores e1 + that product and e1 − that product.
                    var x = (gStep * e2.Re) - (lStep * e2.Im);
                    var y = (lStep * e2.Re) + (gStep * e2.Im);
                    Coefficients[member2] = new Complex(e1.Re + x, e1.Im + y);
                    Coefficients[member2sign] = new Complex(e1.Re - x, e1.Im - y);
                }

                // Rotates the twiddle factor by the stage angle through complex multiplication by
                // (cos, sin), which avoids calling Cos and Sin for every step.
                var tmpG = gStep;
                gStep = (gStep * x1) - (lStep * x2);
                lStep = (lStep * x1) + (tmpG * x2);
            }
        }

        if (toNormalizeAfter)
        {
            ScaleOutput(length);
        }
    }

    /// <summary>
    /// Swaps elements into bit-reversed index order for an array of 2·l elements. j walks the even
    /// indexes while i tracks the matching reversed index. For 8 elements (l = 4) it swaps 1 with 4
    /// and 3 with 6, which are exactly the pairs whose 3-bit indexes mirror each other. l must be
    /// at least 1.
    /// </summary>
    public void BitReversePermute(int l)
    {
        var full = this.Coefficients;
        int i = 0, j = 0;
        do
        {
            int i1 = i + 1;
            int j1 = j + l;

            var member = full[j1];
            full[j1] = full[i1];
            full[i1] = member;

            if (i > j)
            {
                member = full[j];
                full[j] = full[i];
                full[i] = member;
                i1 = i + l + 1;
                j1 = j + l + 1;

                member = full[j1];
                full[j1] = full[i1];
                full[i1] = member;
            }

            j = j + 2;
            if (j >= l)
            {
                break;
            }

            var k = l / 2;
            while (i >= k)
            {
                i = i - k;
                k = k / 2;
            }

            i = i + k;
        } while (true);
    }

    /// <summary>
    /// Does nothing unless Normalize is set, even when called directly. Otherwise every element is
    /// multiplied by n^-0.5; for n = 4 that factor is 0.5.
    /// </summary>
    public void ScaleOutput(int normalizeEvery)
    {
        if (!toNormalizeAfter)
        {
            return;
        }

        var normalizeDivide = Math.Pow(normalizeEvery, -0.5);
        var full = Coefficients;
        for (var index = 0; index < full.Length; index++)
        {
            full[index] *= normalizeDivide;
        }
    }
}
