/// <summary>
/// Mutable value type with three public int fields and a constructor that sets all three.
/// </summary>
internal struct IntTriple
{
    public int First;
    public int Second;
    public int Third;

    public IntTriple(int first, int second, int third)
    {
        this.First = first;
        this.Second = second;
        this.Third = third;
    }
}
