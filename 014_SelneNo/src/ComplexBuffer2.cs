/*
 * Holds a flat double array with two values per width-by-height cell, plus shape numbers fixed at
 * construction. ExposeData hands out the live array rather than a copy, while Clone builds a
 * buffer of the same shape and copies every value into it.
 */
using System;
using System.Collections.Generic;

internal sealed class ComplexBuffer2
{
    private double[] data;
    private readonly int offset;
    private readonly int depth;
    private readonly int stride;
    private readonly int width;
    private readonly int height;

    internal ComplexBuffer2(int width, int height, int depth, int stride, int offset)
    {
        this.width = width;
        this.height = height;
        this.depth = depth;
        this.stride = stride;
        this.offset = offset;
        // The length ignores depth, stride and offset: a 4 by 3 buffer holds 24 doubles.
        this.SetData(new double[width * height * 2]);
    }

    private double[] GetData()
    {
        return this.data;
    }

    private void SetData(double[] data)
    {
        this.data = data;
    }

    internal int Offset()
    {
        return this.offset;
    }

    internal int Depth()
    {
        return this.depth;
    }

    internal int Stride()
    {
        return this.stride;
    }

    internal int Width()
    {
        return this.width;
    }

    internal int Height()
    {
        return this.height;
    }

    internal double[] ExposeData()
    {
        return this.GetData();
    }

    internal ComplexBuffer2 Clone()
    {
        ComplexBuffer2 clone = new ComplexBuffer2(this.Width(), this.Height(), this.Depth(), this.Stride(), this.Offset());
        this.GetData().CopyTo(clone.GetData(), 0);
        return clone;
    }
}
