/// <summary>
/// Holds the six coefficients of a 2D affine transform as doubles and converts them to and from a
/// six-element array in the order ScaleX, ShearY, ShearX, ScaleY, TranslateX, TranslateY. The
/// static Labels array also has six entries.
/// </summary>
internal sealed class AffineMatrix
{
    private double scaleX;
    private double shearY;
    private double shearX;
    private double scaleY;
    private double translateX;
    private double translateY;
    internal readonly static string[] Labels = new string[] { StringDecoder.DecodeString(312514400), StringDecoder.DecodeString(312514425), StringDecoder.DecodeString(312514318), StringDecoder.DecodeString(312514311), StringDecoder.DecodeString(312514332), StringDecoder.DecodeString(312514325) };
    public double ScaleX { get { return this.scaleX; } set { this.scaleX = value; } }
    public double ShearY { get { return this.shearY; } set { this.shearY = value; } }
    public double ShearX { get { return this.shearX; } set { this.shearX = value; } }
    public double ScaleY { get { return this.scaleY; } set { this.scaleY = value; } }
    public double TranslateX { get { return this.translateX; } set { this.translateX = value; } }
    public double TranslateY { get { return this.translateY; } set { this.translateY = value; } }
    /// <summary>
    /// ToArray returns a new array on each call, so changing the result does not change the matrix.
    /// </summary>
    internal double[] ToArray()
    {
        var values = new double[6];
        values[0] = this.ScaleX;
        values[1] = this.ShearY;
        values[2] = this.ShearX;
        values[3] = this.ScaleY;
        values[4] = this.TranslateX;
        values[5] = this.TranslateY;
        return values;
    }
    /// <summary>
    /// Reads indices 0 to 5 in the same order ToArray writes them. An array shorter than six throws
    /// IndexOutOfRangeException partway through, with the earlier properties already assigned.
    /// Elements past index 5 are ignored.
    /// </summary>
    internal void SetFromArray(double[] values)
    {
        this.ScaleX = values[0];
        this.ShearY = values[1];
        this.ShearX = values[2];
        this.ScaleY = values[3];
        this.TranslateX = values[4];
        this.TranslateY = values[5];
    }
}
