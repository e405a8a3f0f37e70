/// <summary>
/// Plain holder for three integers named first, second and third index, each with its own getter
/// and setter; no checks are made, so any value, including a negative one, is stored as given.
/// </summary>
internal sealed class ChannelValues
{
    private int firstIndex;
    private int secondIndex;
    private int thirdIndex;

    public int GetFirstIndex()
    {
        return this.firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        this.firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return this.secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        this.secondIndex = value;
    }

    public int GetThirdIndex()
    {
        return this.thirdIndex;
    }

    public void SetThirdIndex(int value)
    {
        this.thirdIndex = value;
    }
}
