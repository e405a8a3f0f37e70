internal abstract class PenStyleBase : RecordBase7
{
    internal abstract PenStyle2 GetPenStyle();

    internal abstract void SetPenStyle(PenStyle2 value);

    internal abstract PackedColor5 GetBrush();

    internal abstract void SetBrush(PackedColor5 value);

    internal abstract int GetBaseWidth();

    internal abstract PenStyleBase Clone();

    public abstract Pen4 CreateRenderer(DeviceContext context);

    /// <summary>
    /// When the PS_GEOMETRIC bit is clear, the pen is cosmetic and the width is always 1. Only
    /// when the bit is set does the stored base width apply.
    /// </summary>
    internal int GetEffectiveWidth()
    {
        int result;
        if ((GetPenStyle() & PenStyle2.PS_GEOMETRIC) == 0)
        {
            result = 1;
        }
        else
        {
            result = GetBaseWidth();
        }
        return result;
    }
}
