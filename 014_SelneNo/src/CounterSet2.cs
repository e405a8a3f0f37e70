/// <summary>
/// Holds seven independent int counters, each starting at zero and read or replaced through its own
/// getter and setter. No method touches more than one counter, and the class enforces no range or
/// relation between them.
/// </summary>
internal sealed class CounterSet2
{
    private int firstCounter = 0;
    private int secondCounter = 0;
    private int thirdCounter = 0;
    private int fourthCounter = 0;
    private int fifthCounter = 0;
    private int sixthCounter = 0;
    private int seventhCounter = 0;

    public CounterSet2() { }

    public int GetFirstCounter()
    {
        return this.firstCounter;
    }

    public void SetFirstCounter(int value)
    {
        this.firstCounter = value;
    }

    public int GetSecondCounter()
    {
        return this.secondCounter;
    }

    public void SetSecondCounter(int value)
    {
        this.secondCounter = value;
    }

    public int GetThirdCounter()
    {
        return this.thirdCounter;
    }

    public void SetThirdCounter(int value)
    {
        this.thirdCounter = value;
    }

    public int GetFourthCounter()
    {
        return this.fourthCounter;
    }

    public void SetFourthCounter(int value)
    {
        this.fourthCounter = value;
    }

    public int GetFifthCounter()
    {
        return this.fifthCounter;
    }

    public void SetFifthCounter(int value)
    {
        this.fifthCounter = value;
    }

    public int GetSixthCounter()
    {
        return this.sixthCounter;
    }

    public void SetSixthCounter(int value)
    {
        this.sixthCounter = value;
    }

    public int GetSeventhCounter()
    {
        return this.seventhCounter;
    }

    public void SetSeventhCounter(int value)
    {
        this.seventhCounter = value;
    }
}
