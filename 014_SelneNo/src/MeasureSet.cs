/// <summary>
/// Plain holder of three SynthesisState objects and fifteen int counters. Its accessors only read
/// or replace fields, with no validation and no link between fields. The constructor gives each
/// instance its own three states. Counters start at zero and accept any int, negatives included.
/// </summary>
internal sealed class MeasureSet
{
    /// <summary>
    /// Non-null after construction, but the setters accept null and store it as given.
    /// </summary>
    private SynthesisState firstList;
    private SynthesisState secondList;
    private SynthesisState thirdList;
    /// <summary>
    /// Uninitialized, so each counter begins at C#'s default of zero.
    /// </summary>
    private int counter01;
    private int counter02;
    private int counter03;
    private int counter04;
    private int counter05;
    private int counter06;
    private int counter07;
    private int counter08;
    private int counter09;
    private int counter10;
    private int counter11;
    private int counter12;
    private int counter13;
    private int counter14;
    private int counter15;

    /// <summary>
    /// Each call creates three separate SynthesisState objects, so no two instances share list
    /// state.
    /// </summary>
    public MeasureSet()
    {
        SetFirstList(new SynthesisState());
        SetSecondList(new SynthesisState());
        SetThirdList(new SynthesisState());
    }

    /// <summary>
    /// Hands out the stored reference, so callers changing the returned state change this
    /// instance's state.
    /// </summary>
    public SynthesisState GetFirstList()
    {
        return firstList;
    }

    public void SetFirstList(SynthesisState value)
    {
        firstList = value;
    }

    public SynthesisState GetSecondList()
    {
        return secondList;
    }

    public void SetSecondList(SynthesisState value)
    {
        secondList = value;
    }

    public SynthesisState GetThirdList()
    {
        return thirdList;
    }

    public void SetThirdList(SynthesisState value)
    {
        thirdList = value;
    }

    /// <summary>
    /// Counter accessors are plain pairs; values wrap only through ordinary int arithmetic done by
    /// callers.
    /// </summary>
    public int GetCounter01()
    {
        return counter01;
    }

    public void SetCounter01(int value)
    {
        counter01 = value;
    }

    public int GetCounter02()
    {
        return counter02;
    }

    public void SetCounter02(int value)
    {
        counter02 = value;
    }

    public int GetCounter03()
    {
        return counter03;
    }

    public void SetCounter03(int value)
    {
        counter03 = value;
    }

    public int GetCounter04()
    {
        return counter04;
    }

    public void SetCounter04(int value)
    {
        counter04 = value;
    }

    public int GetCounter05()
    {
        return counter05;
    }

    public void SetCounter05(int value)
    {
        counter05 = value;
    }

    public int GetCounter06()
    {
        return counter06;
    }

    public void SetCounter06(int value)
    {
        counter06 = value;
    }

    public int GetCounter07()
    {
        return counter07;
    }

    public void SetCounter07(int value)
    {
        counter07 = value;
    }

    public int GetCounter08()
    {
        return counter08;
    }

    public void SetCounter08(int value)
    {
        counter08 = value;
    }

    public int GetCounter09()
    {
        return counter09;
    }

    public void SetCounter09(int value)
    {
        counter09 = value;
    }

    public int GetCounter10()
    {
        return counter10;
    }

    public void SetCounter10(int value)
    {
        counter10 = value;
    }

    public int GetCounter11()
    {
        return counter11;
    }

    public void SetCounter11(int value)
    {
        counter11 = value;
    }

    public int GetCounter12()
    {
        return counter12;
    }

    public void SetCounter12(int value)
    {
        counter12 = value;
    }

    public int GetCounter13()
    {
        return counter13;
    }

    public void SetCounter13(int value)
    {
        counter13 = value;
    }

    public int GetCounter14()
    {
        return counter14;
    }

    public void SetCounter14(int value)
    {
        counter14 = value;
    }

    public int GetCounter15()
    {
        return counter15;
    }

    public void SetCounter15(int value)
    {
        counter15 = value;
    }
}
