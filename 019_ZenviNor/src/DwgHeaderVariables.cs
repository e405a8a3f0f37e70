/// <summary>
/// Holds a revision integer and fifteen 64-bit offset values, each paired with a get and set method
/// that returns or stores the field directly. No setter validates its input or keeps any relation
/// between fields. Every value stays at zero until it is set. The accessors for the first offset
/// sit after the fourteenth in the class, but they behave like the others. Callers decide the
/// meaning and order of the values, since the class itself applies no rule to them.
/// </summary>
internal sealed class DwgHeaderVariables
{
    private int revision;

    private long offset1;

    private long offset2;

    private long offset3;

    private long offset4;

    private long offset5;

    private long offset6;

    private long offset7;

    private long offset8;

    private long offset9;

    private long offset10;

    private long offset11;

    private long offset12;

    private long offset13;

    private long offset14;

    private long offset15;

    public int GetRevision()
    {
        return revision;
    }

    public void SetRevision(int value)
    {
        revision = value;
    }

    public long GetOffset2()
    {
        return offset2;
    }

    public void SetOffset2(long value)
    {
        offset2 = value;
    }

    public long GetOffset3()
    {
        return offset3;
    }

    public void SetOffset3(long value)
    {
        offset3 = value;
    }

    public long GetOffset4()
    {
        return offset4;
    }

    public void SetOffset4(long value)
    {
        offset4 = value;
    }

    public long GetOffset5()
    {
        return offset5;
    }

    public void SetOffset5(long value)
    {
        offset5 = value;
    }

    public long GetOffset6()
    {
        return offset6;
    }

    public void SetOffset6(long value)
    {
        offset6 = value;
    }

    public long GetOffset7()
    {
        return offset7;
    }

    public void SetOffset7(long value)
    {
        offset7 = value;
    }

    public long GetOffset8()
    {
        return offset8;
    }

    public void SetOffset8(long value)
    {
        offset8 = value;
    }

    public long GetOffset9()
    {
        return offset9;
    }

    public void SetOffset9(long value)
    {
        offset9 = value;
    }

    public long GetOffset10()
    {
        return offset10;
    }

    public void SetOffset10(long value)
    {
        offset10 = value;
    }

    public long GetOffset11()
    {
        return offset11;
    }

    public void SetOffset11(long value)
    {
        offset11 = value;
    }

    public long GetOffset12()
    {
        return offset12;
    }

    public void SetOffset12(long value)
    {
        offset12 = value;
    }

    public long GetOffset13()
    {
        return offset13;
    }

    public void SetOffset13(long value)
    {
        offset13 = value;
    }

    public long GetOffset14()
    {
        return offset14;
    }

    public void SetOffset14(long value)
    {
        offset14 = value;
    }

    public long GetOffset1()
    {
        return offset1;
    }

    public void SetOffset1(long value)
    {
        offset1 = value;
    }

    public long GetOffset15()
    {
        return offset15;
    }

    public void SetOffset15(long value)
    {
        offset15 = value;
    }
}
