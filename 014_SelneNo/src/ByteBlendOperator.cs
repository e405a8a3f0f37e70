/// <summary>
/// Lighten blend per channel: a darker top keeps the bottom byte, while an equal or lighter top is
/// mixed through ComposeAlpha using the mask, alpha and opacity.
/// </summary>
internal sealed class ByteBlendOperator : AlphaBlender
{
    public ByteBlendOperator()
        : base(BlendMode.Lighten)
    {
    }

    public override byte BlendChannel(byte bottom, byte top, byte opacity, byte mask, byte alpha)
    {
        if (top < bottom)
        {
            return bottom;
        }

        return ComposeAlpha(bottom, top, mask, alpha, opacity);
    }
}
