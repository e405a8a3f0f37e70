/// <summary>
/// Holds two bytes behind readonly getters and setters; being a struct, each copy keeps its own
/// pair.
/// </summary>
internal struct BytePair3
{
    private byte first;
    private byte second;

    public readonly byte GetFirst() => this.first;

    public void SetFirst(byte value)
    {
        this.first = value;
    }

    public readonly byte GetSecond() => this.second;

    public void SetSecond(byte value)
    {
        this.second = value;
    }
}
