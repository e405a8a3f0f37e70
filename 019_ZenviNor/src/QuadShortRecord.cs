/// <summary>
/// Holds four signed 16-bit values behind plain get and set accessors. Nothing here reads, writes,
/// checks or relates them, so their meaning and order depend entirely on the code that fills and
/// reads this record.
/// </summary>
internal sealed class QuadShortRecord : ShapeRecord5
{
    short firstValue;
    short secondValue;
    short thirdValue;
    short fourthValue;

    internal short GetFirstValue()
    {
        return this.firstValue;
    }

    internal void SetFirstValue(short value)
    {
        this.firstValue = value;
    }

    internal short GetSecondValue()
    {
        return this.secondValue;
    }
    internal void SetSecondValue(short value)
    {
        this.secondValue = value;
    }
    internal short GetThirdValue()
    {
        return this.thirdValue;
    }
    internal void SetThirdValue(short value)
    {
        this.thirdValue = value;
    }
    internal short GetFourthValue()
    {
        return this.fourthValue;
    }
    internal void SetFourthValue(short value)
    {
        this.fourthValue = value;
    }

}//End of Class...
