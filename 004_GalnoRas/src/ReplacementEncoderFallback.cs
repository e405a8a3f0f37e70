/*
 * Encoder fallback that hands characters the encoding cannot represent to
 * HexCharRefFallbackBuffer, declaring up to 10 replacement characters each; WithFallback sets it
 * on a clone, leaving the caller's encoding unchanged.
 */
using System.Runtime.InteropServices;
using System.Text;

#nullable enable
[ComVisible(false)]
internal sealed class ReplacementEncoderFallback : EncoderFallback
{
    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        return new HexCharRefFallbackBuffer();
    }

    public override int MaxCharCount
    {
        [ExposedMember]
        get
        {
            return 10;
        }
    }

    public static Encoding WithFallback(Encoding encoding_)
    {
        Encoding clone_ = (Encoding) encoding_.Clone();
        clone_.EncoderFallback = new ReplacementEncoderFallback();

        return clone_;
    }
}
