/*
 * Maps prediction errors into a bounded circular range with near-lossless quantization, where
 * nearLossless is the allowed absolute error per sample. Quantize groups errors into buckets of
 * width 2n+1, and SignExtend folds the result into a signed range of size GetHeight(). ApplyMask
 * reverses this: it scales the error back, adds the prediction, wraps reconstructions that fall
 * far outside the range and finally passes them through ClampValue.
 */
using System;

internal sealed class CircularModularCodec : PngHeader2
{
    public CircularModularCodec(int range, int nearLossless, int reset)
    {
        SetWidth(range);
        // Number of quantized levels plus one; with range 255 and nearLossless 2 this gives
        // (255+4)/5+1 = 52.
        SetHeight((range + 2 * nearLossless) / (2 * nearLossless + 1) + 1);
        SetBitDepth(nearLossless);
        SetColorType(PngHeader2.CeilLog2(GetHeight()));
        SetInterlaceMethod(PngHeader2.CeilLog2(range));
        SetFilterMethod(2 * (GetInterlaceMethod() + Math.Max(8, GetInterlaceMethod())));
        SetCompressionMethod(reset);
    }

    public override int MapIndex(int value)
    {
        return SignExtend(Quantize(value));
    }

    public override int ApplyMask(int predicted, int error)
    {
        return Wrap(predicted + Dequantize(error));
    }

    public override bool AreEqual(int first, int second)
    {
        // Two values count as equal when they differ by no more than the near-lossless tolerance.
        return Math.Abs(first - second) <= GetBitDepth();
    }

    public override int ClampValue(int value)
    {
        // When GetWidth() is all ones in binary, such as 255, this keeps in-range values
        // unchanged. Values outside that set give 0 when negative and GetWidth() otherwise.
        if ((value & GetWidth()) == value)
        {
            return value;
        }

        return ~(value >> 31) & GetWidth();
    }

    public override int SignExtend(int value)
    {
        if (value < 0)
        {
            value += GetHeight();
        }

        // With GetHeight() 52 the midpoint is 26, so 30 becomes −22, while −3 first becomes 49 and
        // then −3 again.
        if (value >= (GetHeight() + 1) / 2)
        {
            value -= GetHeight();
        }

        return value;
    }

    private int Quantize(int value)
    {
        if (value <= 0)
        {
            // Negative errors round symmetrically with positive ones: with nearLossless 2, −7
            // gives −(2+7)/5 = −1 and 7 gives (7+2)/5 = 1.
            return -(GetBitDepth() - value) / (2 * GetBitDepth() + 1);
        }

        return (value + GetBitDepth()) / (2 * GetBitDepth() + 1);
    }

    private int Dequantize(int value)
    {
        return value * (2 * GetBitDepth() + 1);
    }

    private int Wrap(int value)
    {
        if (value < -GetBitDepth())
        {
            value += GetHeight() * (2 * GetBitDepth() + 1);
        }
        else if (value > GetWidth() + GetBitDepth())
        {
            value -= GetHeight() * (2 * GetBitDepth() + 1);
        }

        return ClampValue(value);
    }
}
