/*
 * Inverts a curve: subclasses supply Evaluate over the range 0 to 1, and Solve bisects that range
 * to find the position whose value meets a target, assuming values rise with position. Curve
 * values are only stored and handed back.
 */
using System;

internal abstract class CurveSolver : ObjectRecord
{
    protected float[] _curveValues;

    public abstract float Evaluate(float position);

    public abstract bool IsComplete();

    public virtual void Initialize()
    {
    }

    public float Solve(float target)
    {
        return Solve(target, 0f, Evaluate(0f), 1f, Evaluate(1f));
    }

    /// <summary>
    /// Clamps to the nearer end first, then halves the range until it is at most 1e-5 wide (about
    /// 17 levels), returning whichever end's value lies closer to the target, with ties going to
    /// high.
    /// </summary>
    private float Solve(float target, float low, float lowValue, float high, float highValue)
    {
        if (target <= lowValue)
        {
            return low;
        }

        if (target >= highValue)
        {
            return high;
        }

        if (high - low <= 1e-05f)
        {
            float lowDistance = Math.Abs(target - lowValue);
            float highDistance = Math.Abs(highValue - target);
            if (lowDistance < highDistance)
            {
                return low;
            }
            return high;
        }

        float middle = (low + high) * 0.5f;
        float middleValue = Evaluate(middle);
        if (target <= middleValue)
        {
            return Solve(target, low, lowValue, middle, middleValue);
        }
        return Solve(target, middle, middleValue, high, highValue);
    }

    public float[] GetCurveValues()
    {
        return _curveValues;
    }

    public void SetCurveValues(float[] values)
    {
        _curveValues = values;
    }
}
