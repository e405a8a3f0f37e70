/// <summary>
/// Adds four byte channel fields to its base; the constructor only forwards its arguments.
/// </summary>
internal sealed class RgbaBytes : rc
{
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;
    public RgbaBytes(int first, int second, int third, Aspose.PSD.Rectangle area)
        : base(first, second, third, area)
    {
    }
}
