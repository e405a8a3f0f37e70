/// <summary>
/// A plain mutable holder of thirty-six values: twenty-nine uints, four ints, two BrushState2
/// values and one string, each reached only through its own Get/Set pair. No method validates,
/// converts or relates one field to another, so the class keeps no invariants and any meaning or
/// ordering between values is left to callers. Nothing is synchronised, so an instance shared
/// across threads needs outside locking.
/// </summary>
internal sealed class ImageState
{
    /// <summary>
    /// Every numbered uint field holds zero, the uint default, until its setter runs, so a stored
    /// zero cannot be told apart from a field that was never set.
    /// </summary>
    private uint value01;

    private uint value02;

    private uint value03;

    private uint value04;

    private uint value05;

    private uint value06;

    private uint value07;

    private uint value08;

    /// <summary>
    /// Holds the BrushState2 exactly as passed to SetBlock01 and keeps the type's default value
    /// until then.
    /// </summary>
    private BrushState2 block01;

    private BrushState2 block02;

    /// <summary>
    /// Null until SetLabel01 is called, so callers of GetLabel01 must handle null; empty strings
    /// are stored unchanged.
    /// </summary>
    private string label01;

    /// <summary>
    /// Although it sits between the string and the counts, it follows the same unchecked get/set
    /// pattern as value01 to value08.
    /// </summary>
    private uint value09;

    /// <summary>
    /// These counts are signed, and their setters accept zero and negative values alike; nothing
    /// ties them to how many other values are stored here.
    /// </summary>
    private int count01;

    private int count02;

    private int count03;

    private int count04;

    /// <summary>
    /// value10 to value29 repeat the pattern: zero by default and overwritten whole by their
    /// setters.
    /// </summary>
    private uint value10;

    private uint value11;

    private uint value12;

    private uint value13;

    private uint value14;

    private uint value15;

    private uint value16;

    private uint value17;

    private uint value18;

    private uint value19;

    private uint value20;

    private uint value21;

    private uint value22;

    private uint value23;

    private uint value24;

    private uint value25;

    private uint value26;

    private uint value27;

    private uint value28;

    private uint value29;

    public uint GetValue01()
    {
        return value01;
    }

    /// <summary>
    /// Overwrites the previous value with no range check, accepting the full uint range.
    /// </summary>
    public void SetValue01(uint a)
    {
        value01 = a;
    }

    public uint GetValue02()
    {
        return value02;
    }

    public void SetValue02(uint a)
    {
        value02 = a;
    }

    public uint GetValue03()
    {
        return value03;
    }

    public void SetValue03(uint a)
    {
        value03 = a;
    }

    public uint GetValue04()
    {
        return value04;
    }

    public void SetValue04(uint a)
    {
        value04 = a;
    }

    public uint GetValue05()
    {
        return value05;
    }

    public void SetValue05(uint a)
    {
        value05 = a;
    }

    public uint GetValue06()
    {
        return value06;
    }

    public void SetValue06(uint a)
    {
        value06 = a;
    }

    public uint GetValue07()
    {
        return value07;
    }

    public void SetValue07(uint a)
    {
        value07 = a;
    }

    public uint GetValue08()
    {
        return value08;
    }

    public void SetValue08(uint a)
    {
        value08 = a;
    }

    public BrushState2 GetBlock01()
    {
        return block01;
    }

    /// <summary>
    /// Replaces the stored block, after which this holder keeps nothing of the previous one.
    /// </summary>
    public void SetBlock01(BrushState2 a)
    {
        block01 = a;
    }

    public BrushState2 GetBlock02()
    {
        return block02;
    }

    public void SetBlock02(BrushState2 a)
    {
        block02 = a;
    }

    public string GetLabel01()
    {
        return label01;
    }

    public void SetLabel01(string a)
    {
        label01 = a;
    }

    public uint GetValue09()
    {
        return value09;
    }

    public void SetValue09(uint a)
    {
        value09 = a;
    }

    public int GetCount01()
    {
        return count01;
    }

    /// <summary>
    /// Stores the value as given, so a negative count is kept rather than clamped to zero.
    /// </summary>
    public void SetCount01(int a)
    {
        count01 = a;
    }

    public int GetCount02()
    {
        return count02;
    }

    public void SetCount02(int a)
    {
        count02 = a;
    }

    public int GetCount03()
    {
        return count03;
    }

    public void SetCount03(int a)
    {
        count03 = a;
    }

    public int GetCount04()
    {
        return count04;
    }

    public void SetCount04(int a)
    {
        count04 = a;
    }

    public uint GetValue10()
    {
        return value10;
    }

    public void SetValue10(uint a)
    {
        value10 = a;
    }

    public uint GetValue11()
    {
        return value11;
    }

    public void SetValue11(uint a)
    {
        value11 = a;
    }

    public uint GetValue12()
    {
        return value12;
    }

    public void SetValue12(uint a)
    {
        value12 = a;
    }

    public uint GetValue13()
    {
        return value13;
    }

    public void SetValue13(uint a)
    {
        value13 = a;
    }

    public uint GetValue14()
    {
        return value14;
    }

    public void SetValue14(uint a)
    {
        value14 = a;
    }

    public uint GetValue15()
    {
        return value15;
    }

    public void SetValue15(uint a)
    {
        value15 = a;
    }

    public uint GetValue16()
    {
        return value16;
    }

    public void SetValue16(uint a)
    {
        value16 = a;
    }

    public uint GetValue17()
    {
        return value17;
    }

    public void SetValue17(uint a)
    {
        value17 = a;
    }

    public uint GetValue18()
    {
        return value18;
    }

    public void SetValue18(uint a)
    {
        value18 = a;
    }

    public uint GetValue19()
    {
        return value19;
    }

    public void SetValue19(uint a)
    {
        value19 = a;
    }

    public uint GetValue20()
    {
        return value20;
    }

    public void SetValue20(uint a)
    {
        value20 = a;
    }

    public uint GetValue21()
    {
        return value21;
    }

    public void SetValue21(uint a)
    {
        value21 = a;
    }

    public uint GetValue22()
    {
        return value22;
    }

    public void SetValue22(uint a)
    {
        value22 = a;
    }

    public uint GetValue23()
    {
        return value23;
    }

    public void SetValue23(uint a)
    {
        value23 = a;
    }

    public uint GetValue24()
    {
        return value24;
    }

    public void SetValue24(uint a)
    {
        value24 = a;
    }

    public uint GetValue25()
    {
        return value25;
    }

    public void SetValue25(uint a)
    {
        value25 = a;
    }

    public uint GetValue26()
    {
        return value26;
    }

    public void SetValue26(uint a)
    {
        value26 = a;
    }

    public uint GetValue27()
    {
        return value27;
    }

    public void SetValue27(uint a)
    {
        value27 = a;
    }

    public uint GetValue28()
    {
        return value28;
    }

    public void SetValue28(uint a)
    {
        value28 = a;
    }

    public uint GetValue29()
    {
        return value29;
    }

    /// <summary>
    /// Like every other setter here, it has no side effects beyond the one field.
    /// </summary>
    public void SetValue29(uint a)
    {
        value29 = a;
    }
}
