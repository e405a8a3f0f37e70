/*
 * Holds a short mode and an int palette on top of ContextBase. SetMode accepts only 768 and throws
 * ArgumentOutOfRangeException for any other value, leaving the stored mode unchanged. SetPalette
 * stores the array reference as given.
 */
using System;

internal sealed class DrawingState6 : ContextBase
{
    private short       mode;
    private int[]       palette;

    public short GetMode()
    {
        DrawingState6 self = this;
        return self.mode;
    }

    public void SetMode(short value)
    {
        if (value != 768)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691433));
        mode = value;
    }

    public int[] GetPalette()
    {
        DrawingState6 self = this;
        return self.palette;
    }

    public void SetPalette(int[] value)
    {
        this.palette = value;
    }
}
