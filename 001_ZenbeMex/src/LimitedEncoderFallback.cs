/*
 * Encoder fallback whose buffers come from gaf and which reports at most 10 replacement
 * characters. WithFallback applies it to a clone of an encoding.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class LimitedEncoderFallback : System.Text.EncoderFallback
{
    public override System.Text.EncoderFallbackBuffer CreateFallbackBuffer()
    { return new gaf(); }

    public override int MaxCharCount
    { get { return 10; } }

    public static System.Text.Encoding WithFallback(System.Text.Encoding encBase)
    {
        // Built-in encodings are read-only, and setting EncoderFallback on them throws, so the
        // clone is the one changed.
        System.Text.Encoding encRes = (System.Text.Encoding)encBase.Clone();
        encRes.EncoderFallback = new LimitedEncoderFallback();
        return encRes;
    }
}
