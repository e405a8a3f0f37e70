/// <summary>
/// Holds three independent integer totals that callers add to, read and zero, one at a time or all
/// together through ResetAll; a negative value passed to an AddTo method lowers that total.
/// </summary>
internal sealed class TripleCounter
{
    private int thirdCount;
    private int secondCount;
    private int firstCount;

    public int GetFirstCount()
    {
        return firstCount;
    }

    public int GetSecondCount()
    {
        return secondCount;
    }

    public int GetThirdCount()
    {
        return thirdCount;
    }

    public void ResetAll()
    {
        firstCount = 0;
        secondCount = 0;
        thirdCount = 0;
    }

    public void AddToFirst(int value)
    {
        firstCount += value;
    }

    public void AddToSecond(int value)
    {
        secondCount += value;
    }

    public void AddToThird(int value)
    {
        thirdCount += value;
    }

    public void ClearFirst()
    {
        firstCount = 0;
    }

    public void ClearSecond()
    {
        secondCount = 0;
    }

    public void ClearThird()
    {
        thirdCount = 0;
    }
}
