/*
 * Wraps a subclass's TransformCore with range checks. Apply rejects input of the wrong length,
 * clamps each input into its bounds, transforms, and then clamps each output. Bounds are flat
 * arrays of min and max pairs, so their length is twice the value count.
 */
using System;

internal abstract class RangeClampedTransform
{
    private readonly float[] inputBounds;
    private readonly float[] outputBounds;

    internal virtual int GetInputLength()
    {
        return GetInputBounds().Length / 2;
    }

    internal virtual int GetOutputLength()
    {
        return GetOutputBounds().Length / 2;
    }

    protected float[] GetInputBounds()
    {
        return inputBounds;
    }

    protected float[] GetOutputBounds()
    {
        return outputBounds;
    }

    internal virtual ElementSpan<float> Apply(ElementSpan<float> values)
    {
        if (values.GetLength() != GetInputLength())
        {
            throw new System.ArgumentException(StringTable.Get(1246902949), StringTable.Get(1246902919));
        }
        ClampAll(values, GetInputBounds());
        ElementSpan<float> output = TransformCore(values);
        ClampAll(output, GetOutputBounds());
        return output;
    }

    protected abstract ElementSpan<float> TransformCore(ElementSpan<float> values);

    /// <summary>
    /// A null bounds array leaves the values unclamped; otherwise value i uses bounds 2i and 2i +
    /// 1.
    /// </summary>
    protected void ClampAll(ElementSpan<float> values, float[] bounds)
    {
        if (bounds == null)
        {
            return;
        }
        for (int i = 0; i < values.GetLength(); i++)
        {
            values[i] = Clamp(values[i], bounds[2 * i], bounds[2 * i + 1]);
        }
    }

    protected float Clamp(float value, float min, float max)
    {
        // With bounds 0 and 1, 1.5 becomes 1 and -0.2 becomes 0, while NaN passes through
        // unchanged.
        return Math.Min(Math.Max(min, value), max);
    }
}
