/// <summary>
/// Holds four independent short values, each with its own getter and setter, on top of
/// ShapeRecord5. Nothing here checks or links the values, so any meaning or order comes from the
/// code that fills and reads them.
/// </summary>
internal sealed class ShortQuad3 : ShapeRecord5
{
    private short firstShort;
    private short secondShort;
    private short thirdShort;
    private short fourthShort;
    internal short GetFirstShort() 
    {
        return firstShort;
    }

    internal void SetFirstShort(short value) 
    {
        firstShort = value;
    }

    internal short GetSecondShort() 
    {
        return secondShort;
    }

    internal void SetSecondShort(short value) 
    {
        secondShort = value;
    }

    internal short GetThirdShort() 
    {
        return thirdShort;
    }

    internal void SetThirdShort(short value) 
    {
        thirdShort = value;
    }

    internal short GetFourthShort() 
    {
        return fourthShort;
    }

    internal void SetFourthShort(short value) 
    {
        fourthShort = value;
    }

}
