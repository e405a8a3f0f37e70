/// <summary>
/// Picks the smallest level whose maxValue, 2 to the power 3·level, reaches size, then sets four
/// consecutive codes starting at 256 plus 8 per level. For example, size 100 gives level 3,
/// maxValue 512 and codes 280 to 283.
/// </summary>
internal sealed class LzOptions
{
    public int firstCode;
    public int secondCode;
    public int thirdCode;
    public int maxValue;
    public int fourthCode;
    public int level;

    public LzOptions(int size)
    {
        this.level = 1;
        this.maxValue = 1 + (1 << 3 * level) - 1;

        while (this.maxValue < size)
        {
            this.level++;
            this.maxValue = 1 + (1 << 3 * level) - 1;
        }

        this.firstCode = 256 + 8 * level;
        this.secondCode = firstCode + 1;
        this.thirdCode = secondCode + 1;
        this.fourthCode = thirdCode + 1;
    }
}
