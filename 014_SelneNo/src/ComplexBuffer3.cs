/*
 * Fills the transform's complex coefficients from 64-bit samples, converting each one with
 * ComplexPixelConverter.ToComplexFromRgb48.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageFilters.ComplexUtils;

internal sealed class ComplexBuffer3 : FourierTransform, ComplexMatrix, TransformBase2
{
    public ComplexBuffer3(Complex[] values) : base(values)
    {
    }

    public void FillFromSamples(IList<long> samples, int offset)
    {
        // Every available sample is read, e.g. 10 samples at offset 2 convert 8.
        int count = Math.Min(samples.Count - offset, Coefficients.Length);
        // Coefficients past count keep their earlier values, and an offset beyond the sample count
        // makes count negative, so neither loop runs.
        Complex[] coefficients = Coefficients;
        // A long[] is indexed directly instead of through IList calls; both loops give the same
        // values.
        if (samples is long[])
        {
            long[] array = (long[])samples;
            for (int i = 0; i < count; i++)
            {
                coefficients[i] = ComplexPixelConverter.ToComplexFromRgb48(array[i + offset]);
            }

            return;
        }

        for (int i = 0; i < count; i++)
        {
            coefficients[i] = ComplexPixelConverter.ToComplexFromRgb48(samples[i + offset]);
        }
    }
}
