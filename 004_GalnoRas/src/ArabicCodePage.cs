/*
 * Names the windows-1256 encoding with description "ar" and scores a detector through
 * RangeCoder.Encode using this class's static order map and precedence matrix; a zero index yields
 * null.
 */
using System;

///
/// Encoder for Arabic
///
internal sealed class ArabicCodePage : RangeCoder
{
    private static Int32[] charToOrderMap;
    private static Byte[] precedenceMatrix;

    public override String GetName()
    {
        return "windows-1256";
    }

    public override String GetDescription()
    {
        return "ar";
    }

    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        Int32 index = RangeCoder.Encode(detector, charToOrderMap, precedenceMatrix);
        if (index != 0)
            return new DetectionResult(this, index);

        return null;
    }
}
