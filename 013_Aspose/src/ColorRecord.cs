/// <summary>
/// Stores one byte each for alpha, red, green and blue behind separate accessors, and ToColor
/// builds an Aspose.Drawing color from the red, green and blue bytes.
/// </summary>
internal sealed class ColorRecord : ShallowCopyable
{
    byte alpha;

    internal new byte Clone()
    {
        return this.alpha;
    }

    /// <summary>
    /// The value set here is the one Clone returns.
    /// </summary>
    internal void Alpha(byte value)
    {
        this.alpha = value;
    }

    byte blue;

    internal byte Blue()
    {
        return this.blue;
    }

    internal void Blue(byte value)
    {
        this.blue = value;
    }

    byte green;

    internal byte Green()
    {
        return this.green;
    }

    internal void Green(byte value)
    {
        this.green = value;
    }

    byte red;

    internal byte Red()
    {
        return this.red;
    }

    internal void Red(byte value)
    {
        this.red = value;
    }

    internal Aspose.Drawing.Color ToColor()
    {
        return Aspose.Drawing.Color.FromArgb(this.Red(), this.Green(), this.Blue());
    }
}
