/// <summary>
/// Holds eight short values.
/// </summary>
internal sealed class ParameterBlock2 : ShapeRecord5
{
    /// <summary>
    /// Eight independent 16-bit signed values, each 0 until set and limited to -32768..32767.
    /// </summary>
    private short value1;
    private short value2;
    private short value3;
    private short value4;
    private short value5;
    private short value6;
    private short value7;
    private short value8;

    /// <summary>
    /// Each getter and setter pair maps one to one onto its field, storing and returning the value
    /// without checks or conversion; no rule links one value to another.
    /// </summary>
    internal short GetValue1()
    {
        return value1;
    }

    internal void SetValue1(short value)
    {
        value1 = value;
    }

    internal short GetValue2()
    {
        return value2;
    }

    internal void SetValue2(short value)
    {
        value2 = value;
    }

    internal short GetValue3()
    {
        return value3;
    }

    internal void SetValue3(short value)
    {
        value3 = value;
    }

    internal short GetValue4()
    {
        return value4;
    }

    internal void SetValue4(short value)
    {
        value4 = value;
    }

    internal short GetValue5()
    {
        return value5;
    }

    internal void SetValue5(short value)
    {
        value5 = value;
    }

    internal short GetValue6()
    {
        return value6;
    }

    internal void SetValue6(short value)
    {
        value6 = value;
    }

    internal short GetValue7()
    {
        return value7;
    }

    internal void SetValue7(short value)
    {
        value7 = value;
    }

    internal short GetValue8()
    {
        return value8;
    }

    internal void SetValue8(short value)
    {
        value8 = value;
    }
}
