/// <summary>
/// Immutable record of a char, two integer bounds and a category, all set once in the constructor
/// and exposed through getters.
/// </summary>
internal sealed class CharacterRangeInfo
{
    private readonly char symbol;

    private readonly int lowBound;

    private readonly int highBound;

    private readonly int category;

    public CharacterRangeInfo(char symbol, int lowBound, int highBound, int category)
    {
        this.symbol = symbol;
        this.lowBound = lowBound;
        this.highBound = highBound;
        this.category = category;
    }

    public char GetSymbol()
    {
        return this.symbol;
    }

    public int GetLowBound()
    {
        return this.lowBound;
    }

    public int GetHighBound()
    {
        return this.highBound;
    }

    public int GetCategory()
    {
        return this.category;
    }
}
