using Aspose.Drawing;
/// <summary>
/// A mutable RGB triple without alpha; equality compares the three components only.
/// </summary>
internal class RgbColor
{
    /// <summary>
    /// Red component.
    /// </summary>
    private byte red;

    /// <summary>
    /// Green component.
    /// </summary>
    private byte green;

    /// <summary>
    /// Blue component.
    /// </summary>
    private byte blue;

    /// <summary>
    /// Initializes a new instance of the <see cref="RgbColor" /> class.
    /// </summary>
    /// <param name="color">RGB color.</param>
    public RgbColor(Color color)
    {
        this.red = color.R;
        this.green = color.G;
        this.blue = color.B;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RgbColor" /> class.
    /// </summary>
    /// <param name="red">Red component.</param>
    /// <param name="green">Green component.</param>
    /// <param name="blue">Blue component.</param>
    public RgbColor(byte red, byte green, byte blue)
    {
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    /// <summary>
    /// Returns red component value.
    /// </summary>
    /// <returns>Red component.</returns>
    public byte GetRed()
    {
        return this.red;
    }

    /// <summary>
    /// Sets red component value.
    /// </summary>
    /// <param name="red">Red component.</param>
    public void SetRed(byte red)
    {
        this.red = red;
    }

    /// <summary>
    /// Returns green component value.
    /// </summary>
    /// <returns>Green component.</returns>
    public byte GetGreen()
    {
        return this.green;
    }

    /// <summary>
    /// Sets green component value.
    /// </summary>
    /// <param name="green">Green component.</param>
    public void SetGreen(byte green)
    {
        this.green = green;
    }

    /// <summary>
    /// Returns blue component value.
    /// </summary>
    /// <returns>Blue component.</returns>
    public byte GetBlue()
    {
        return this.blue;
    }

    /// <summary>
    /// Sets blue component value.
    /// </summary>
    /// <param name="blue">Blue component.</param>
    public void SetBlue(byte blue)
    {
        this.blue = blue;
    }

    /// <summary>
    /// Creates and returns new opaque Color object for the color.
    /// </summary>
    /// <returns>Color object.</returns>
    public virtual Color ToColor()
    {
        // Alpha is always 255, so any transparency in the source Color is lost.
        return Color.FromArgb(255, this.red, this.green, this.blue);
    }

    /// <summary>
    /// Compares current object with the given object.
    /// </summary>
    /// <param name="other">Color model to compare with.</param>
    /// <returns>Boolean value represents equality for compared objects.</returns>
    protected bool EqualsColor(RgbColor other)
    {
        return this.red == other.red && this.green == other.green && this.blue == other.blue;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact type matching keeps a subclass from being equal to a base instance.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.EqualsColor((RgbColor)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return (this.red << 16) | (this.green << 8) | this.blue;
    }
}
