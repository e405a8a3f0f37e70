/*
 * Resamples the d.duep entries of an IndexTable into e evenly spaced bytes in eqol, interpolating
 * linearly between neighbouring entries and scaling by x.
 */
using System;

internal sealed class CurveSampler: LookupTableBase
{
    public CurveSampler(IndexTable d, int e, byte x)
        : base(d, e, x)
    {
        // For example, duep 3 and e 5 give a step of 0.5, so sample 1 falls at position 0.5,
        // halfway between entries 0 and 1.
        double step = (double)(d.duep - 1) / (double)(e - 1);
        for (int i = 0; i < e; i++)
        {
            double position = i * step;
            double lower = Math.Floor(position);
            int lowerIndex = (int)lower;
            int upperIndex = (int)Math.Ceiling(position);
            double value;
            if (lowerIndex == upperIndex)
            {
                value = IndexTable.ToNormalized(d.GetIndex(lowerIndex));
            }
            else
            {
                double lowerValue = IndexTable.ToNormalized(d.GetIndex(lowerIndex));
                double upperValue = IndexTable.ToNormalized(d.GetIndex(upperIndex));
                value = lowerValue + (upperValue - lowerValue) * (position - lower);
            }

            // Rounds half up, so a value of 0.5 with x 255 gives 127.5 and then 128.
            eqol[i] = (byte)Math.Floor(value * x + 0.5);
        }
    }
}
