/*
 * An abstract filter. Subclasses implement Process(count, values) and must fill Output, and
 * GetResult copies Output into a new list.
 */
using System.Collections.Generic;

internal abstract class PixelFilter
{
    protected float[] Input;

    protected float[] Positions;

    protected float[] Values;

    protected float[] Output;

    public PixelFilter(float[] input, float[] positions)
    {
        this.Input = input;
        this.Positions = positions;
    }

    public abstract void Process(int count, float[] values);

    /// <summary>
    /// Filters the stored Input.
    /// </summary>
    public virtual void Process(int count)
    {
        Process(count, Input);
    }

    public List<float> GetResult()
    {
        // Throws if Process has not yet set Output.
        return new List<float>(Output);
    }
}
