/*
 * Holds a flat array of uint pixels together with a width and a height. The getters and setters
 * store values without validation, and Clone makes a deep copy of the array.
 */
using System;

[LabelAttribute]
internal sealed class BitmapBuffer : ICloneable
{
    private uint[] pixels;

    private int width;

    private int height;

    public BitmapBuffer()
    {
    }

    public uint[] GetPixelData()
    {
        return this.pixels;
    }

    public void SetPixelData(uint[] value)
    {
        this.pixels = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public object Clone()
    {
        // The copy gets a fresh array of width*height elements, and exactly that many values are
        // copied: a 4x3 buffer copies 12. Copying throws if the source array is shorter than that.
        BitmapBuffer copy = new BitmapBuffer
        {
            width = this.width,
            height = this.height,
            pixels = new uint[this.width * this.height]
        };
        Array.Copy(this.pixels, 0, copy.pixels, 0, copy.width * copy.height);
        return copy;
    }
}
