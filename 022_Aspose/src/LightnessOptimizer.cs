/*
 * If the predicate rejects values, converts the first three floats through jxp and aple and
 * replaces the first two converted components with the nearest sampled point on the filter's
 * curve, keeping the third fixed. It then converts back through aplf and jxo into values.
 */
using System;

internal sealed class LightnessOptimizer : IFilterRunner
{
    public LightnessOptimizer() : base()
    {
    }


    public void Run(float[] values, FloatArrayPredicate predicate, IFloatFilter filter)
    {
        // The predicate runs before the null check, so a null filter passes unnoticed when no
        // change is needed.
        if (predicate(values))
        {
            return;
        }

        if (filter == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109573387));
        }

        float[] color = new float[3];
        Array.Copy(values, color, color.Length);
        ColorConversions.jxp(color);
        float[] converted = ColorConversions.aple(color);
        float position;
        int step;
        float value;
        float targetFirst = converted[0];
        float targetSecond = converted[1];
        float third = converted[2];
        float bestFirst = 7000;
        float bestSecond = 7000;
        float bestDistance = 7000;
        float distance;
        // Takes 5000 steps from GetMax toward GetMean; for example, a max of 100 and a mean of 50
        // give an increment of -0.01 and samples 100, 99.99, ..., 50.01.
        float increment = (filter.GetMean() - filter.GetMax()) / 5000;
        position = filter.GetMax();
        for (step = 0; step < 5000; step++)
        {
            value = filter.Interpolate(third, position);
            distance = (float)Math.Sqrt((position - targetFirst) * (position - targetFirst) + (value - targetSecond) * (value - targetSecond));
            if (distance < bestDistance)
            {
                bestDistance = distance;
                bestFirst = position;
                bestSecond = value;
            }

            position += increment;
        }

        converted[0] = bestFirst;
        converted[1] = bestSecond;
        converted[2] = third;
        color = ColorConversions.aplf(converted);
        ColorConversions.jxo(color);
        Array.Copy(color, values, color.Length);
    }
}
