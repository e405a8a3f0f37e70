/*
 * Encoder fallback that hands each failed character to a new EscapingFallbackBuffer and declares
 * at most 14 replacement characters per fallback.
 */
using System.Text;

[Label]
internal sealed class LimitedEncoderFallback : EncoderFallback
{
    public LimitedEncoderFallback()
    {
    }

    public override int MaxCharCount
    {
        get
        {
            return 14;
        }
    }

    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return new EscapingFallbackBuffer();
    }
}
