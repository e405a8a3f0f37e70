/// <summary>
/// Mutable holder for the dimensions, tile size, flags, segments, precision, scale, coefficients
/// and checksum of a color transform, exposed as getter and setter method pairs that do no
/// validation. Coefficients and Segments hand out and accept the array references themselves, so a
/// caller that edits a returned array changes this object's state.
/// </summary>
internal sealed class ColorTransformState
{
    /// <summary>
    /// Starts as 100 zeros, so Coefficients returns null only if a caller sets it to null; the
    /// other numeric fields start at zero and segments starts at null.
    /// </summary>
    private double[] coefficients = new double[100];
    private int sourceWidth;
    private int sourceHeight;
    private int tileWidth;
    private int tileHeight;
    private uint flags;
    private LayerRecord[] segments;
    private int precision;
    private double scale;
    private uint checksum;
    public ColorTransformState() {
    }
    public int SourceWidth() {
        return this.sourceWidth;
    }
    public void SourceWidth(int value) {
        this.sourceWidth = value;
    }
    public int SourceHeight() {
        return this.sourceHeight;
    }
    public void SourceHeight(int value) {
        this.sourceHeight = value;
    }
    public int TileWidth() {
        return this.tileWidth;
    }
    public void TileWidth(int value) {
        this.tileWidth = value;
    }
    public int TileHeight() {
        return this.tileHeight;
    }
    public void TileHeight(int value) {
        this.tileHeight = value;
    }
    public uint Flags() {
        return this.flags;
    }
    public void Flags(uint value) {
        this.flags = value;
    }
    public LayerRecord[] Segments() {
        return this.segments;
    }
    public void Segments(LayerRecord[] value) {
        this.segments = value;
    }
    public int Precision() {
        return this.precision;
    }
    public void Precision(int value) {
        this.precision = value;
    }
    public double Scale() {
        return this.scale;
    }
    public void Scale(double value) {
        this.scale = value;
    }
    public double[] Coefficients() {
        return this.coefficients;
    }
    public void Coefficients(double[] value) {
        this.coefficients = value;
    }
    public uint Checksum() {
        return this.checksum;
    }
    public void Checksum(uint value) {
        this.checksum = value;
    }
}
