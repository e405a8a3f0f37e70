/// <summary>
/// Holds seven independent integer counters, each with a getter and an internal setter. The
/// constructor sets all seven to zero, and no counter's value depends on another.
/// </summary>
internal sealed class CounterSet
{
    private int firstCounter;
    private int secondCounter;
    private int thirdCounter;
    private int fourthCounter;
    private int fifthCounter;
    private int sixthCounter;
    private int seventhCounter;

    /// <summary>
    /// Zeroes each counter through its setter. Unset int fields would already be zero, so the
    /// result is the same either way.
    /// </summary>
    internal CounterSet()
    {
        SetFirstCounter(0);

        SetSecondCounter(0);

        SetThirdCounter(0);

        SetFourthCounter(0);

        SetFifthCounter(0);

        SetSixthCounter(0);

        SetSeventhCounter(0);
    }

    public int GetFirstCounter()
    {
        return firstCounter;
    }

    /// <summary>
    /// Setters take any int, negatives included, with no range check.
    /// </summary>
    internal void SetFirstCounter(int value)
    {
        firstCounter = value;
    }

    public int GetSecondCounter()
    {
        return secondCounter;
    }

    internal void SetSecondCounter(int value)
    {
        secondCounter = value;
    }

    public int GetThirdCounter()
    {
        return thirdCounter;
    }

    internal void SetThirdCounter(int value)
    {
        thirdCounter = value;
    }

    /// <summary>
    /// From the fourth counter on, the getters are internal rather than public, so code outside the
    /// assembly can read only the first three.
    /// </summary>
    internal int GetFourthCounter()
    {
        return fourthCounter;
    }

    internal void SetFourthCounter(int value)
    {
        fourthCounter = value;
    }

    internal int GetFifthCounter()
    {
        return fifthCounter;
    }

    internal void SetFifthCounter(int value)
    {
        fifthCounter = value;
    }

    internal int GetSixthCounter()
    {
        return sixthCounter;
    }

    internal void SetSixthCounter(int value)
    {
        sixthCounter = value;
    }

    internal int GetSeventhCounter()
    {
        return seventhCounter;
    }

    internal void SetSeventhCounter(int value)
    {
        seventhCounter = value;
    }
}
