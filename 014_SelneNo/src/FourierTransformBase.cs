/*
 * Runs an in-place radix-2 FFT over the Complex list passed to the constructor, so that list
 * itself changes. SetSelectable checks the length, reorders by bit reversal through SetLevel, runs
 * the butterfly passes, then calls SetOrder. SetOrder scales only when the flag set through
 * SetHidden is true. Direction comes from the forward argument, not from that flag.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageFilters.ComplexUtils;

internal abstract class FourierTransformBase : IToggleState
{
    /// <summary>
    /// Data for fft calculations
    /// </summary>
    protected readonly IList<Complex> Samples;

    private bool _isInversed;

    public FourierTransformBase(IList<Complex> fftData)
    {
        this.Samples = fftData;
    }

    public bool IsHidden()
    {
        return _isInversed;
    }

    public void SetHidden(bool value)
    {
        _isInversed = value;
    }

    public void SetSelectable(bool forward)
    {
        int n = this.Samples.Count;

        // A power of two has one set bit, so n & (n − 1) is zero; 6 fails, while an empty or
        // one-item list passes and is left unchanged.
        if ((n & (n - 1)) != 0)
        {
            throw new System.ArgumentException("It's not 2^n length list, length is " + n + ".");
        }

        if (n > 1)
        {
            // Bit reversal must precede the butterflies: for n = 4, SetLevel(2) swaps items 1 and
            // 2, giving order 0, 2, 1, 3.
            SetLevel(n / 2);
        }
        int k;
        double angle;
        IList<Complex> data;
        int lengthHalf;

        double dir = forward ? 1 : -1;
        data = this.Samples;

        // Each pass doubles the block size; forward uses angle +π/m, w advances by multiplying by
        // cos + i·sin of it, and pair k, k + m becomes a + w·b and a − w·b.
        for (int m = 1; m < n; m = lengthHalf)
        {
            lengthHalf = 2 * m;
            angle = dir * Math.PI / m;

            double w_re = 1;
            double w_im = 0;
            double wTemp_re = Math.Cos(angle);
            double wTemp_im = Math.Sin(angle);

            for (int temp = 0; temp < lengthHalf / 2; temp++)
            {
                k = temp;
                while (k < n)
                {
                    int workK = k + lengthHalf / 2;
                    Complex workData = data[workK];
                    Complex temp1 = data[k];
                    Complex tt = new Complex(
                        w_re * workData.Re - w_im * workData.Im, 
                        w_im * workData.Re + w_re * workData.Im);
                    
                    data[k] = new Complex(temp1.Re + tt.Re, temp1.Im + tt.Im);
                    data[workK] = new Complex(temp1.Re - tt.Re, temp1.Im - tt.Im);

                    k += lengthHalf;
                }

                double t = w_re;
                w_re = w_re * wTemp_re - w_im * wTemp_im;
                w_im = w_im * wTemp_re + t * wTemp_im;
            }
        }

        SetOrder(n);
    }

    /// <summary>
    /// Given size = n/2, increment tracks the bit-reversed value of the even index; the guard
    /// increment &gt; index swaps each such pair only once.
    /// </summary>
    public void SetLevel(int size)
    {
        IList<Complex> fftData = this.Samples;
        int increment = 0;
        int index = 0;

        int loop1 = size / 2;

        while (true)
        {
            int temp0 = increment + 1;
            int temp1 = index + size;

            Complex value = fftData[temp1];
            fftData[temp1] = fftData[temp0];
            fftData[temp0] = value;

            if (increment > index)
            {
                value = fftData[index];
                fftData[index] = fftData[increment];
                fftData[increment] = value;

                temp0 = increment + size + 1;
                temp1 = index + size + 1;
                value = fftData[temp1];
                fftData[temp1] = fftData[temp0];
                fftData[temp0] = value;
            }

            index += 2;

            if (index >= size)
            {
                break;
            }

            int temp = loop1;
            while (increment >= temp)
            {
                increment -= temp;
                temp /= 2;
            }

            increment += temp;
        }
    }

    public void SetOrder(int n)
    {
        if (!IsHidden())
        {
            return;
        }

        // Pow(n, −0.5) is 1/√n, so with the flag set and n = 4 every sample is multiplied by 0.5.
        double sqrtN = System.Math.Pow(n, -0.5);

        IList<Complex> fftdata = this.Samples;

        for (int i = 0; i < fftdata.Count; i++)
        {
            fftdata[i] *= sqrtN;
        }
    }
}
