/// <summary>
/// Value type holding three integers, each read and replaced through its own getter and setter;
/// being a struct, each copy keeps its own values.
/// </summary>
internal struct IndexTriple
{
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
}
