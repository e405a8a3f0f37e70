/// <summary>
/// Stores left and top padding, an opacity byte and a shadow color split into red, green and blue
/// bytes. Each value sits behind a plain get and set pair that applies no range check or
/// conversion.
/// </summary>
internal sealed class HeaderFields : ValueHolder9
{
    private int paddingLeft;
    private int paddingTop;
    /// <summary>
    /// Opacity is a byte, so it holds 0 to 255, and any narrowing from a wider value happens in the
    /// caller.
    /// </summary>
    private byte opacity;
    /// <summary>
    /// The shadow color components are kept separately, so changing the color means setting all
    /// three fields.
    /// </summary>
    private byte shadowRed;
    private byte shadowGreen;
    private byte shadowBlue;

    public int GetPaddingLeft()
    {
        return this.paddingLeft;
    }

    public void SetPaddingLeft(int value)
    {
        this.paddingLeft = value;
    }

    public int GetPaddingTop()
    {
        return this.paddingTop;
    }

    public void SetPaddingTop(int value)
    {
        this.paddingTop = value;
    }

    public byte GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(byte value)
    {
        this.opacity = value;
    }

    public byte GetShadowRed()
    {
        return this.shadowRed;
    }

    public void SetShadowRed(byte value)
    {
        this.shadowRed = value;
    }

    public byte GetShadowGreen()
    {
        return this.shadowGreen;
    }

    public void SetShadowGreen(byte value)
    {
        this.shadowGreen = value;
    }

    public byte GetShadowBlue()
    {
        return this.shadowBlue;
    }

    public void SetShadowBlue(byte value)
    {
        this.shadowBlue = value;
    }
}
