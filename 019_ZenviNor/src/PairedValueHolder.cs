/// <summary>
/// Yields two integers, each from its CountSource when one was passed to the constructor, and
/// otherwise from the value its setter stored. While a source is present the setter still stores
/// the value, but the getter ignores it. For example, SetFirst(5) with a non-null first source
/// leaves GetFirst returning the source's count.
/// </summary>
internal sealed class PairedValueHolder : Element5
{
    //----------------------fields--------------------------
    private readonly CountSource secondSource;
    private int secondValue;

    private readonly CountSource firstSource;
    private int firstValue;

    //----------------------constructors--------------------

    public PairedValueHolder(CountSource firstSource, CountSource secondSource)
    {
        this.firstSource = firstSource;
        this.secondSource = secondSource;
    }

    //----------------------properties----------------------

    public int GetFirst()
    {
        if (this.firstSource == null)
            return this.firstValue;
        return this.firstSource.GetCount();
    }

    public void SetFirst(int value)
    {
        firstValue = value;
    }

    public int GetSecond()
    {
        if (this.secondSource == null)
            return this.secondValue;
        return this.secondSource.GetCount();
    }

    public void SetSecond(int value)
    {
        secondValue = value;
    }
}
