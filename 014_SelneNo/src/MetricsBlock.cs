/// <summary>
/// Plain holder of fourteen independent int values, value1 through value14. Each has a get and set
/// pair that stores and returns the value unchanged, with no validation, range check or link
/// between values.
/// </summary>
internal sealed class MetricsBlock
{
    /// <summary>
    /// Fields are private and reached only through the numbered accessors, whose number matches the
    /// field they touch, e.g. SetValue7 writes value7 and GetValue7 reads it back.
    /// </summary>
    private int value1;

    private int value2;

    private int value3;

    private int value4;

    private int value5;

    private int value6;

    private int value7;

    private int value8;

    private int value9;

    private int value10;

    private int value11;

    private int value12;

    private int value13;

    private int value14;

    /// <summary>
    /// A new block has every value at 0 until its setter is called, since the int fields have no
    /// initializers.
    /// </summary>
    public MetricsBlock()
    {
    }

    public int GetValue1()
    {
        return value1;
    }

    public void SetValue1(int value)
    {
        value1 = value;
    }

    public int GetValue2()
    {
        return value2;
    }

    public void SetValue2(int value)
    {
        value2 = value;
    }

    public int GetValue3()
    {
        return value3;
    }

    public void SetValue3(int value)
    {
        value3 = value;
    }

    public int GetValue4()
    {
        return value4;
    }

    public void SetValue4(int value)
    {
        value4 = value;
    }

    public int GetValue5()
    {
        return value5;
    }

    public void SetValue5(int value)
    {
        value5 = value;
    }

    public int GetValue6()
    {
        return value6;
    }

    public void SetValue6(int value)
    {
        value6 = value;
    }

    public int GetValue7()
    {
        return value7;
    }

    public void SetValue7(int value)
    {
        value7 = value;
    }

    public int GetValue8()
    {
        return value8;
    }

    public void SetValue8(int value)
    {
        value8 = value;
    }

    public int GetValue9()
    {
        return value9;
    }

    public void SetValue9(int value)
    {
        value9 = value;
    }

    public int GetValue10()
    {
        return value10;
    }

    public void SetValue10(int value)
    {
        value10 = value;
    }

    public int GetValue11()
    {
        return value11;
    }

    public void SetValue11(int value)
    {
        value11 = value;
    }

    public int GetValue12()
    {
        return value12;
    }

    public void SetValue12(int value)
    {
        value12 = value;
    }

    public int GetValue13()
    {
        return value13;
    }

    public void SetValue13(int value)
    {
        value13 = value;
    }

    public int GetValue14()
    {
        return value14;
    }

    public void SetValue14(int value)
    {
        value14 = value;
    }
}
