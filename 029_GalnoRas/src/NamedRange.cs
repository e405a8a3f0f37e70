/// <summary>
/// Stores a name, a count and an offset, set once through private setters in the constructor, with
/// the two-argument form defaulting the offset to 0. Values are stored as given, so a null name or
/// negative numbers are kept unchecked.
/// </summary>
internal sealed class NamedRange
{
    #region Fields

    private string name;
    private int count;
    private int offset;

    #endregion

    #region Constructors

    public NamedRange(string name, int count)
        : this(name, count, 0)
    { }

    public NamedRange(string name, int count, int offset)
    {
        SetName(name);
        SetCount(count);
        SetOffset(offset);
    }

    #endregion

    #region Methods

    public string Name()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    public int Count()
    {
        return count;
    }

    private void SetCount(int value)
    {
        count = value;
    }

    public int Offset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
    }

    #endregion
}
