/// <summary>
/// Holds three indices.
/// </summary>
internal class IndexTriple2
{
    /// <summary>
    /// The three ints are independent and stay zero until they are set.
    /// </summary>
    private int first;
    private int second;
    private int third;

    public int GetFirst()
    {
        return this.first;
    }

    public void SetFirst(int value)
    {
        this.first = value;
    }

    public int GetSecond()
    {
        return this.second;
    }

    public void SetSecond(int value)
    {
        this.second = value;
    }

    public int GetThird()
    {
        return this.third;
    }

    public void SetThird(int value)
    {
        this.third = value;
    }

    /// <summary>
    /// Every triple is accepted here, because nothing checks the three values. The method is
    /// virtual, so derived types can apply their own rule.
    /// </summary>
    public virtual bool IsValid()
    {
        return true;
    }
}
