/// <summary>
/// Holds five integers and a byte payload with plain get and set pairs and no validation. The
/// integers start at 0 and the payload at null, and the payload array is kept as passed in, not
/// copied.
/// </summary>
internal sealed class ShapeSettings
{
    private int firstInt;
    private int secondInt;
    private int thirdInt;
    private int fourthInt;
    private int fifthInt;
    private byte[] payload;

    public int GetFirstInt()
    {
        return firstInt;
    }

    public void SetFirstInt(int value)
    {
        firstInt = value;
    }

    public int GetSecondInt()
    {
        return secondInt;
    }

    public void SetSecondInt(int value)
    {
        secondInt = value;
    }

    public int GetThirdInt()
    {
        return thirdInt;
    }

    public void SetThirdInt(int value)
    {
        thirdInt = value;
    }

    public int GetFourthInt()
    {
        return fourthInt;
    }

    public void SetFourthInt(int value)
    {
        fourthInt = value;
    }

    public int GetFifthInt()
    {
        return fifthInt;
    }

    public void SetFifthInt(int value)
    {
        fifthInt = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }
}
