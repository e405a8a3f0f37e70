using System;
using ZenviNor;

/// <summary>
/// Holds viewport geometry and scale values; coordinates scale by scaleMultiplier / scaleDivisor,
/// and a divisor of 0 turns scaling off.
/// </summary>
internal sealed class ViewportState2
{
    private Size size;
    private Rectangle bounds;
    private int checksum;
    private int seed;
    private int scaleDivisor;
    private int packedValue;
    private int scaleMultiplier;

    /// <summary>
    /// Gets the checksum.
    /// </summary>
    public int GetChecksum() => this.checksum;

    /// <summary>
    /// Sets the checksum.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetChecksum(int value) => this.checksum = value;

    /// <summary>
    /// Gets the seed.
    /// </summary>
    /// <value>The seed.</value>
    public int GetSeed() => this.seed;

    /// <summary>
    /// Sets the seed.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSeed(int value) => this.seed = value;

    /// <summary>
    /// Gets the scale divisor.
    /// </summary>
    /// <value>The scale divisor.</value>
    public int GetScaleDivisor() => this.scaleDivisor;

    /// <summary>
    /// Sets the scale divisor.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetScaleDivisor(int value) => this.scaleDivisor = value;

    /// <summary>
    /// Gets the packed value.
    /// </summary>
    /// <value>The packed value.</value>
    public int GetPackedValue() => this.packedValue;
    /// <summary>
    /// Sets the packed value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPackedValue(int value) => this.packedValue = value;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    public Rectangle GetBounds() => this.bounds;

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBounds(Rectangle value) => this.bounds = value;

    /// <summary>
    /// Gets the scaled float bounds.
    /// </summary>
    /// <value>The scaled float bounds.</value>
    public RectangleF GetBoundsAsFloat() => this.ScaleToFloat(this.bounds);

    /// <summary>
    /// Gets the size.
    /// </summary>
    public Size GetSize() => this.size;

    /// <summary>
    /// Sets the size.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSize(Size value) => this.size = value;

    /// <summary>
    /// Gets the scaled and rounded size.
    /// </summary>
    /// <returns>Size.</returns>
    public Size GetRoundedSize()
    {
        return new Size(this.ToRoundedPixels(this.size.Width), this.ToRoundedPixels(this.size.Height));
    }

    internal int GetScaleMultiplier() => this.scaleMultiplier;

    internal void SetScaleMultiplier(int value) => this.scaleMultiplier = value;

    /// <summary>
    /// Gets a coordinates signature
    /// </summary>
    /// <returns>System.Int64.</returns>
    public long ComputeChecksum()
    {
        // XORs the seed, the four edges truncated to 16 bits, the divisor and both 16-bit halves
        // of the packed value with fixed constants. Edges above 65535 therefore alias lower
        // values.
        return (long)(0L ^ 52695L ^ 39622L ^ this.GetSeed() ^ (long)(ushort)this.GetBounds().Left ^ (long)(ushort)this.GetBounds().Top ^ (long)(ushort)this.GetBounds().Right ^ (long)(ushort)this.GetBounds().Bottom ^ (long)this.GetScaleDivisor() ^ (long)(ushort)this.GetPackedValue() ^ (long)((uint)this.GetPackedValue() & 4294901760U) >> 16);
    }

    /// <summary>
    /// Gets a value indicating whether the stored checksum matches the computed one.
    /// </summary>
    /// <returns><c>true</c> if the checksum matches; otherwise, <c>false</c>.</returns>
    public bool IsChecksumValid()
    {
        // The checksum is stored as int but computed as long, so a computed value outside the int
        // range never matches.
        return this.ComputeChecksum() == this.GetChecksum();
    }

    public int ToRoundedPixels(int value) => (int)Math.Round((double)this.ScaleToFloat(value));

    public float ScaleToFloat(int value)
    {
        if (this.GetScaleDivisor() == 0)
            return (float)value;
        else return (float)value * (float)this.GetScaleMultiplier() / this.GetScaleDivisor();
    }

    /// <summary>
    /// Normalizes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>System.Int32.</returns>
    public int ScaleToInt(int value)
    {
        if (this.GetScaleDivisor() == 0)
            return value;
        // The reverse of ScaleToFloat: 75 with divisor 4 and multiplier 3 gives 100. The product
        // is taken in int and can overflow for large values, and a zero multiplier divides by
        // zero.
        return (int)Math.Round((double)(value * this.GetScaleDivisor()) / (double)this.GetScaleMultiplier());
    }

    public int ScaleFloatToInt(float value)
    {
        if (this.GetScaleDivisor() == 0)
            return (int)value;
        return (int)Math.Round((double)(value * this.GetScaleDivisor()) / (double)this.GetScaleMultiplier());
    }

    /// <summary>
    /// Normalizes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>Rectangle.</returns>
    public Rectangle ScaleToInt(Rectangle value)
    {
        return new Rectangle(this.ScaleToInt(value.Left), this.ScaleToInt(value.Top), this.ScaleToInt(value.Width), this.ScaleToInt(value.Height));
    }

    /// <summary>
    /// Normalizes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>Rectangle.</returns>
    public Rectangle ScaleFloatToInt(RectangleF value)
    {
        return new Rectangle(this.ScaleFloatToInt(value.Left), this.ScaleFloatToInt(value.Top), this.ScaleFloatToInt(value.Width), this.ScaleFloatToInt(value.Height));
    }

    /// <summary>
    /// Scales the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>RectangleF.</returns>
    public RectangleF ScaleToFloat(Rectangle value)
    {
        return new RectangleF(this.ScaleToFloat(value.Left), this.ScaleToFloat(value.Top), this.ScaleToFloat(value.Width), this.ScaleToFloat(value.Height));
    }

    /// <summary>
    /// Scales and rounds the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>Rectangle.</returns>
    public Rectangle ToRoundedPixels(Rectangle value)
    {
        // Each field is rounded on its own, so the rounded right edge can differ by one from the
        // sum of the rounded left and width.
        return new Rectangle(this.ToRoundedPixels(value.Left), this.ToRoundedPixels(value.Top), this.ToRoundedPixels(value.Width), this.ToRoundedPixels(value.Height));
    }
}
