/*
 * Runs an in-place radix-2 fast Fourier transform over the shared list of complex points.
 * Transform requires a power-of-two count, reorders the list with BitReversePermute, and combines
 * pairs in butterfly stages of doubling width. It then calls ApplyScale, which multiplies every
 * point by 1/sqrt(n) only when Normalized is set. The inverse flag only flips the sign of the
 * twiddle angle, so without normalization a forward pass followed by an inverse pass returns the
 * input multiplied by n.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Runtime;

    internal abstract class FourierTransformBase : IBufferControl
    {
        protected readonly IList<Complex> points;
        private bool normalized;
        public FourierTransformBase(IList<Complex> points)
        {
            this.points = points;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool Normalized()
        {
            return this.normalized;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void Normalized(bool value)
        {
            this.normalized = value;
        }

        public void Transform(bool inverse)
        {
            int count = this.points.Count;
            // count & (count - 1) is zero only for powers of two and for zero; a count of 0 or 1
            // skips every loop and leaves the data unchanged.
            if ((count & (count - 1)) != 0)
            {
                throw new ArgumentException(ResourceCache.Lookup(596812969) + count.ToString() + ResourceCache.Lookup(596812932));
            }
            // The permutation needs at least two points, since it takes half the count and touches
            // the element at index half.
            if (count > 1)
            {
                BitReversePermute(count / 2);
            }
            int index;
            int step;
            double sign = inverse ? (1) : (-1);
            int span = 1;
            IList<Complex> data = this.points;
            for (; count > span; span = step)
            {
                step = 2 * span;
                // span is the half-width of the current stage and the twiddle step is plus or
                // minus pi/span; for example, span 2 gives a quarter turn per offset.
                double angle = sign * 3.1415926535897931 / span;
                double weightReal = 1;
                double weightImaginary = 0;
                double cosine = Math.Cos(angle);
                double sine = Math.Sin(angle);
                for (int offset = 0; offset < step / 2; offset++)
                {
                    index = offset;
                    while (index < count)
                    {
                        int pair = index + step / 2;
                        Complex odd = data[pair];
                        Complex even = data[index];
                        double productReal = weightReal * odd.Real() - weightImaginary * odd.Imaginary();
                        double productImaginary = weightImaginary * odd.Real() + weightReal * odd.Imaginary();
                        // Butterfly: the even point plus and minus the weighted odd point; with
                        // two points this yields a+b and a-b.
                        data[index] = new Complex(even.Real() + productReal, even.Imaginary() + productImaginary);
                        data[pair] = new Complex(even.Real() - productReal, even.Imaginary() - productImaginary);
                        index += step;
                    }
                    // The weight is rotated one twiddle step per offset by a complex multiply, so
                    // Cos and Sin are computed only once per stage.
                    double previous = weightReal;
                    weightReal = weightReal * cosine - weightImaginary * sine;
                    weightImaginary = weightImaginary * cosine + previous * sine;
                }
            }
            ApplyScale(count);
        }

        public void BitReversePermute(int half)
        {
            IList<Complex> data = this.points;
            // Walks the even indices below half while reversed tracks the bit-reversed partner.
            // For eight points it swaps 1 with 4 and 3 with 6, giving the order 0,4,2,6,1,5,3,7.
            int reversed = 0;
            int index = 0;
            int quarter = half / 2;
            while (true)
            {
                int first = reversed + 1;
                int second = index + half;
                Complex temp = data[second];
                data[second] = data[first];
                data[first] = temp;
                if (reversed > index)
                {
                    temp = data[index];
                    data[index] = data[reversed];
                    data[reversed] = temp;

                    first = reversed + half + 1;
                    second = index + half + 1;
                    temp = data[second];
                    data[second] = data[first];
                    data[first] = temp;
                }
                index += 2;
                if (index >= half)
                {
                    break;
                }
                int bit = quarter;
                while (reversed >= bit)
                {
                    reversed -= bit;
                    bit /= 2;
                }
                reversed += bit;
            }
        }

        public void ApplyScale(int count)
        {
            if (!Normalized())
            {
                return;
            }
            IList<Complex> data;
            // For example, 4 points give a factor of 0.5.
            double factor = Math.Pow(count, -0.5);
            int i;
            data = this.points;
            for (i = 0; i < data.Count; i++)
            {
                data[i] *= factor;
            }
        }
    }
