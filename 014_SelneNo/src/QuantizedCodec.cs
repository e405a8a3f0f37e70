/*
 * Holds near-lossless quantization parameters and maps prediction errors: an error is quantized
 * into buckets of width 2*near+1 and folded into a range of KeyB bucket values, while
 * reconstruction dequantizes, wraps and limits the result through ComputeLast.
 */
using System;
internal sealed class QuantizedCodec : PathFactoryBase
{
    public QuantizedCodec(int maxValue, int near) : this(maxValue, near, 64)
    {
    }
    public QuantizedCodec(int maxValue, int near, int reset) : base()
    {
        SetKeyA(maxValue);
        // KeyB counts buckets: maxValue 255 with near 2 gives (255 + 4) / 5 + 1 = 52.
        SetKeyB((maxValue + 2 * near) / (2 * near + 1) + 1);
        SetKeyC(near);
        SetKeyD(PathFactoryBase.BitsNeeded(GetKeyB()));
        SetKeyE(PathFactoryBase.BitsNeeded(maxValue));
        SetKeyF(2 * (GetKeyE() + System.Math.Max(8, GetKeyE())));
        SetKeyG(reset);
    }
    public override int ComputeFirst(int value)
    {
        return ComputeSecond(Quantize(value));
    }
    public override int ComputeRange(int prediction, int error)
    {
        return WrapAndClamp(prediction + Dequantize(error));
    }
    public override bool TestPair(int first, int second)
    {
        return System.Math.Abs(first - second) <= GetKeyC();
    }
    public override int ComputeLast(int value)
    {
        // Values whose bits fit inside KeyA pass through unchanged; otherwise negatives give 0 and
        // positives give KeyA.
        if ((value & GetKeyA()) == value)
            return value;
        return ~(value >> 31) & GetKeyA();
    }
    public override int ComputeSecond(int value)
    {
        if (value < 0)
            value += GetKeyB();
        // Folds an error modulo KeyB into about [-KeyB/2, KeyB/2): with KeyB 52, 30 becomes -22
        // and -30 becomes 22.
        if (value >= (GetKeyB() + 1) / 2)
            value -= GetKeyB();
        return value;
    }
    private int Quantize(int value)
    {
        // Rounds symmetrically to the nearest bucket: with near 2, 7 gives 9 / 5 = 1 and -7 gives
        // -9 / 5 = -1.
        if (value > 0)
            return (value + GetKeyC()) / (2 * GetKeyC() + 1);
        return -(GetKeyC() - value) / (2 * GetKeyC() + 1);
    }
    private int Dequantize(int value)
    {
        return value * (2 * GetKeyC() + 1);
    }
    private int WrapAndClamp(int value)
    {
        if (value < -GetKeyC())
            value += GetKeyB() * (2 * GetKeyC() + 1);
        else if (value > GetKeyA() + GetKeyC())
            value -= GetKeyB() * (2 * GetKeyC() + 1);
        return ComputeLast(value);
    }
}
