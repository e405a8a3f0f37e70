/// <summary>
/// An abstract base holding seven plain integer slots with getters and setters. Subclasses supply
/// the computations from a sample value and the compatibility test, and GetBitCount is a helper
/// they share.
/// </summary>
internal abstract class FieldLayout
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;
    private int fourthValue;
    private int fifthValue;
    private int sixthValue;
    private int seventhValue;

    /// <summary>
    /// The base class never calls these itself, so the order in which they run is up to callers.
    /// </summary>
    public abstract int ComputeFirst(int sample);
    public abstract bool IsCompatible(int sample, int value);
    public abstract int ComputeSecond(int sample);
    public abstract int ComputeThird(int sample, int value);
    public abstract int ComputeFourth(int sample);

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int a)
    {
        firstValue = a;
    }

    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int a)
    {
        secondValue = a;
    }

    public int GetThirdValue()
    {
        return thirdValue;
    }

    public void SetThirdValue(int a)
    {
        thirdValue = a;
    }

    public int GetFourthValue()
    {
        return fourthValue;
    }

    public void SetFourthValue(int a)
    {
        fourthValue = a;
    }

    public int GetFifthValue()
    {
        return fifthValue;
    }

    public void SetFifthValue(int a)
    {
        fifthValue = a;
    }

    public int GetSixthValue()
    {
        return sixthValue;
    }

    public void SetSixthValue(int a)
    {
        sixthValue = a;
    }

    public int GetSeventhValue()
    {
        return seventhValue;
    }

    public void SetSeventhValue(int a)
    {
        seventhValue = a;
    }

    /// <summary>
    /// Returns the smallest n with 2^n &gt;= a: a=5 gives 3, a=8 gives 3, and any a of 1 or less
    /// gives 0.
    /// </summary>
    protected static int GetBitCount(int a)
    {
        int result = 0;

        while (a > (1 << result))
        {
            result++;
        }

        return result;
    }
}
