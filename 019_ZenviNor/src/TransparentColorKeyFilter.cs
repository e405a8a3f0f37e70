/// <summary>
/// Masks the alpha of the base sample with a byte mask over a rectangle, which the constructor
/// reads from a BitmapHeader5. Any other header type makes the cast throw. Points outside the
/// rectangle, or past the mask's end, get the header flags shifted into the top byte. Inside, the
/// mask is indexed row by row: with left 10, top 5 and width 4, point (12, 6) reads mask[1 * 4 + 2]
/// = mask[6]. That byte is ANDed with the base alpha, and the result is shifted back to the top
/// byte, leaving the lower three bytes zero.
/// </summary>
internal sealed class TransparentColorKeyFilter : MaskSampler
{
    private byte[] mask;

    private int left;

    private int top;

    private int width;

    private int height;

    private int outsideValue;

    public TransparentColorKeyFilter(byte[] a, byte[] b, byte[] c, PlotItemBase g)
        : base(a, b, g)
    {
        mask = c;
        left = ((BitmapHeader5)g).Left();
        width = ((BitmapHeader5)g).Right() - left;
        top = ((BitmapHeader5)g).Top();
        height = ((BitmapHeader5)g).Bottom() - top;
        outsideValue = ((BitmapHeader5)g).Flags() << 24;
    }

    public override int Sample(int a, int b, int c)
    {
        int num = (base.Sample(a, b, c) >> 24) & 0xFF;
        int num2 = a - left;
        int num3 = b - top;
        if (num2 < 0 || num3 < 0 || num2 >= width || num3 >= height)
        {
            return outsideValue;
        }
        int num4 = (num3 * width) + num2;
        if (num4 >= mask.Length)
        {
            return outsideValue;
        }
        return (((int)mask[num4] & 0xFF) & num) << 24;
    }
}
