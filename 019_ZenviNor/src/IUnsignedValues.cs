/// <summary>
/// Unsigned settings: min, max, step and count, plus values and ranges arrays, each with a getter
/// and a setter.
/// </summary>
internal interface IUnsignedValues
{
    uint GetMinValue();
    void SetMinValue(uint value);
    uint[] GetValues();
    void SetValues(uint[] values);
    uint GetMaxValue();
    void SetMaxValue(uint value);
    uint[] GetRanges();
    void SetRanges(uint[] ranges);
    uint GetStep();
    void SetStep(uint step);
    uint GetCount();
    void SetCount(uint count);
}
