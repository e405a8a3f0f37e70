internal struct Rgb24Color
{
    public byte b, g, r;

    public void Clear()
    {
        this.r = 0;
        this.g = 0;
        this.b = 0;
    }

    /// <summary>
    /// r takes the low byte and b takes bits 16 to 23. ToArgb uses the same layout with alpha 0xFF.
    /// </summary>
    public void SetArgb(int xclr)
    {
        this.r = (byte)xclr;
        this.g = (byte)(xclr >> 8);
        this.b = (byte)(xclr >> 16);
    }

    public int ToArgb()
    {
        return (int)(0xFF000000 | (this.b << 16) | (this.g << 8) | this.r);
    }
}
