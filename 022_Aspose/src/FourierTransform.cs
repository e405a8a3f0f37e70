/*
 * Performs an in-place radix-2 fast Fourier transform on the Complex2 buffer given at
 * construction. SetValues fills the buffer from integers. SetVisible checks that the length is a
 * power of two, puts the elements into bit-reversed order with SetLevel, runs the butterfly passes
 * in the chosen direction, and then calls SetCount. The enabled flag decides only whether SetCount
 * scales the result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class FourierTransform : IBitFlags
{
    private readonly Complex2[] values;
    private bool enabled;

    public FourierTransform(Complex2[] values)
  : base()
{
        this.values = values;
    }

    [SpecialName]
    public bool IsEnabled() => this.enabled;

    [SpecialName]
    public void SetEnabled(bool value) => this.enabled = value;

    public void SetValues(IList<int> source, int offset)
    {
        int i;
        // Every source element from offset on is read, and the count is capped by the buffer
        // length; a short source leaves the tail of the buffer untouched.
        int count = Math.Min(source.Count - offset, this.values.Length);
        Complex2[] target = this.values;
        // An int[] is indexed directly rather than through the IList indexer, and both loops do
        // the same conversion. If offset is greater than source.Count, count is negative and
        // nothing is written.
        if (source is int[] array)
        {
            for (i = 0; i < count; ++i)
            {
                target[i] = eju.adlg(array[i + offset]);
            }
        }
        else
        {
            for (i = 0; i < count; ++i)
            {
                target[i] = eju.adlg(source[i + offset]);
            }
        }
    }

    public void SetVisible(bool forward)
    {
        int length = this.values.Length;
        // A power of two has a single set bit, so 8 & 7 = 0 passes, while 6 & 5 = 4 throws.
        if ((length & (length - 1)) != 0)
            throw new ArgumentException(StringTable.DecodeString(2109691554) + length + StringTable.DecodeString(2109691601));
        if (length > 1)
            this.SetLevel(length / 2);
        double sign = forward ? 1.0 : -1.0;
        int step = 1;
        Complex2[] data = this.values;
        // Each pass doubles step, so length 8 runs spans 2, 4 and 8, which is three passes.
        while (length > step)
        {
            int span = 2 * step;
            double angle = sign * Math.PI / step;
            double wReal = 1.0;
            double wImaginary = 0.0;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            for (int start = 0; start < span / 2; ++start)
            {
                for (int i = start; i < length; i += span)
                {
                    int j = i + span / 2;
                    Complex2 odd = data[j];
                    Complex2 even = data[i];
                    double tReal = wReal * odd.zea - wImaginary * odd.zeb;
                    double tImaginary = wImaginary * odd.zea + wReal * odd.zeb;
                    data[i] = new Complex2(even.zea + tReal, even.zeb + tImaginary);
                    data[j] = new Complex2(even.zea - tReal, even.zeb - tImaginary);
                }
                // Rotates the twiddle factor w by the pass angle through complex multiplication.
                // The old real part is saved because wReal is overwritten before wImaginary is
                // computed.
                double previous = wReal;
                wReal = wReal * cos - wImaginary * sin;
                wImaginary = wImaginary * cos + previous * sin;
            }
            step = span;
        }
        this.SetCount(length);
    }

    /// <summary>
    /// Expects half to be length / 2, with length at least 2. For length 4, half = 2 and the only
    /// swap exchanges indexes 1 and 2, which gives the order 0, 2, 1, 3. Pairs are swapped only
    /// when j &gt; i, so no pair is swapped twice.
    /// </summary>
    public void SetLevel(int half)
    {
        Complex2[] data = this.values;
        int j = 0;
        int i = 0;
        int firstBit = half / 2;
        while (true)
        {
            int left = j + 1;
            int right = i + half;
            Complex2 temp = data[right];
            data[right] = data[left];
            data[left] = temp;
            if (j > i)
            {
                temp = data[i];
                data[i] = data[j];
                data[j] = temp;
                left = j + half + 1;
                right = i + half + 1;
                temp = data[right];
                data[right] = data[left];
                data[left] = temp;
            }
            i += 2;
            if (i >= half)
                return;
            int bit = firstBit;
            while (j >= bit)
            {
                j -= bit;
                bit /= 2;
            }
            j += bit;
        }
    }

    public void SetCount(int count)
    {
        if (!this.IsEnabled())
            return;
        // For a count of 4 the scale is 0.5, so two scaled passes multiply by 1/4 in total.
        double scale = Math.Pow(count, -0.5);
        Complex2[] data = this.values;
        for (int index = 0; index < data.Length; ++index)
        {
            data[index] *= scale;
        }
    }
}
