/// <summary>
/// Monotonic function inverted by bisection.
/// </summary>
internal abstract class BisectionSolver : ChunkBase
{
    /// <summary>
    /// Sample values.
    /// </summary>
    protected float[] samples;

    /// <summary>
    /// Calculates the function value for a parameter.
    /// </summary>
    /// <param name="t">The parameter.</param>
    /// <returns>The function value.</returns>
    public abstract float EvaluateAt(float t);

    /// <summary>
    /// Initializes a new instance of the <see cref="BisectionSolver"/> class.
    /// </summary>
    protected BisectionSolver()
    {
    }

    /// <summary>
    /// Precalculate values.
    /// </summary>
    public virtual void Reset()
    {
    }

    /// <summary>
    /// Finds the parameter for a value.
    /// </summary>
    /// <param name="x">The value.</param>
    /// <returns>The parameter between 0 and 1.</returns>
    public float Solve(float x)
    {
        // EvaluateAt must not decrease over [0,1]. Values below EvaluateAt(0) give 0, and values
        // above EvaluateAt(1) give 1.
        return this.Calc(x, 0, this.EvaluateAt(0), 1f, this.EvaluateAt(1));
    }

    /// <summary>
    /// Calculate the parameter for a specific value.
    /// </summary>
    /// <param name="x">Value to calculate the parameter for.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="xmin">The value at the minimum.</param>
    /// <param name="max">Maximum.</param>
    /// <param name="xmax">The value at the maximum.</param>
    /// <returns>Parameter for x.</returns>
    private float Calc(float x, float min, float xmin, float max, float xmax)
    {
        if (x <= xmin)
        {
            return min;
        }
        if (x >= xmax)
        {
            return max;
        }

        float distanceToMax;
        // The interval halves each step, so about 17 levels bring the width under 0.00001, since
        // 2^-17 is about 7.6e-6.
        if (max - min <= 0.00001f)
        {
            float distanceToMin = System.Math.Abs(x - xmin);
            distanceToMax = System.Math.Abs(xmax - x);
            // The nearer endpoint is returned, and ties go to max. A NaN x fails every comparison,
            // so it ends at max, which is 1.
            if (distanceToMin < distanceToMax)
            {
                return min;
            }

            return max;
        }

        float middle = ((min + max) * .5f);
        float xmiddle = this.EvaluateAt(middle);
        // A value equal to the midpoint's value goes left, toward the smaller parameter.
        if (x <= xmiddle)
        {
            return this.Calc(x, min, xmin, middle, xmiddle);
        }

        return this.Calc(x, middle, xmiddle, max, xmax);
    }

    /// <summary>
    /// Gets the samples.
    /// </summary>
    /// <returns>An array with the samples.</returns>
    public float[] GetSamples()
    {
        // The stored array itself is returned, so changes by the caller affect this instance.
        return this.samples;
    }

    /// <summary>
    /// Sets the samples.
    /// </summary>
    /// <param name="value">The samples.</param>
    public void SetSamples(float[] value)
    {
        this.samples = value;
    }
}
