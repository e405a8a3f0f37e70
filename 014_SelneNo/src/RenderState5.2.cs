/// <summary>
/// Plain holder for five integer counts and a byte array, each with a getter and setter that read
/// or write the field directly, with no checks. The counts start at zero and the array at null
/// until set. SetImageBytes stores the reference it is given, so later changes the caller makes to
/// that array show through GetImageBytes.
/// </summary>
internal sealed class RenderState5
{
    private int firstCount;

    private int secondCount;

    private int thirdCount;

    private int fourthCount;

    private int fifthCount;

    private byte[] imageBytes;

    public RenderState5()
    {
    }

    public int GetFirstCount()
    {
        return this.firstCount;
    }

    public void SetFirstCount(int value)
    {
        this.firstCount = value;
    }

    public int GetSecondCount()
    {
        return this.secondCount;
    }

    public void SetSecondCount(int value)
    {
        this.secondCount = value;
    }

    public int GetThirdCount()
    {
        return this.thirdCount;
    }

    public void SetThirdCount(int value)
    {
        this.thirdCount = value;
    }

    public int GetFourthCount()
    {
        return this.fourthCount;
    }

    public void SetFourthCount(int value)
    {
        this.fourthCount = value;
    }

    public int GetFifthCount()
    {
        return this.fifthCount;
    }

    public void SetFifthCount(int value)
    {
        this.fifthCount = value;
    }

    public byte[] GetImageBytes()
    {
        return this.imageBytes;
    }

    public void SetImageBytes(byte[] value)
    {
        this.imageBytes = value;
    }
}
