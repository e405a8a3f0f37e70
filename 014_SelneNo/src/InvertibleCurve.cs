/*
 * Abstract curve that can be evaluated and inverted on [0,1]. Invert searches by bisection and
 * relies on EvaluateCurve being non-decreasing; samples is a plain array slot for subclasses.
 */
using System;

internal abstract class InvertibleCurve : BlockCodec
{
    protected float[] samples;

    public abstract float EvaluateCurve(float x);

    public abstract bool SupportsInverse();

    public virtual void Initialize()
    {
    }

    public float Invert(float y)
    {
        return Invert(y, 0f, EvaluateCurve(0f), 1f, EvaluateCurve(1f));
    }

    /// <summary>
    /// Example for f(x)=x and y=0.5: the middle value is 0.5, so the search recurses on [0,0.5],
    /// where y reaches highValue and 0.5 is returned.
    /// </summary>
    private float Invert(float y, float low, float lowValue, float high, float highValue)
    {
        if (y <= lowValue)
        {
            return low;
        }

        if (y >= highValue)
        {
            return high;
        }

        // Stops after about 17 halvings of [0,1] and returns whichever endpoint's value is nearer
        // to y.
        if (high - low <= 1e-05f)
        {
            float lowDistance = Math.Abs(y - lowValue);
            float highDistance = Math.Abs(highValue - y);
            if (lowDistance < highDistance)
            {
                return low;
            }

            return high;
        }

        float middle = (low + high) * 0.5f;
        float middleValue = EvaluateCurve(middle);
        if (y <= middleValue)
        {
            return Invert(y, low, lowValue, middle, middleValue);
        }

        return Invert(y, middle, middleValue, high, highValue);
    }

    public float[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(float[] values)
    {
        samples = values;
    }
}
