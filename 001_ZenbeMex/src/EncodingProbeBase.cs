/// <summary>
/// PackBytes joins two bytes big-endian, so 0x12 and 0x34 give 0x1234. AdjustLevel subtracts 10 for
/// a zero byte, adds 10 for 10 or 32–255, and clamps the result to 0–100.
/// </summary>
internal abstract class EncodingProbeBase : ValueSource
{
    protected EncodingProbeBase()
    {
    }

    internal static int PackBytes(byte src1, byte src2)
    {
        return ((src1 & 0xFF) << 8) | (src2 & 0xFF);
    }

    internal static int AdjustLevel(int action, int fee)
    {
        if (action == 0)
        {
            fee -= 10;
        }
        else if ((action >= 32 && action <= 255) || action == 10)
        {
            fee += 10;
        }
        if (fee < 0)
        {
            return 0;
        }
        if (fee > 100)
        {
            return 100;
        }
        return fee;
    }
}
