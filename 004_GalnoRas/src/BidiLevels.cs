/// <summary>
/// Holds BidiLevel values that are read through Count and the indexer. The constructors build it
/// empty, from one value, or from ints cast one by one. Given a BidiLevel array, it keeps that
/// array itself without copying, so later edits to the array show through.
/// </summary>
internal sealed class BidiLevels
{
    private readonly BidiLevel[] levels;

    public BidiLevels() => levels = new BidiLevel[0];

    public BidiLevels(BidiLevel value) => this.levels = new BidiLevel[] { value };

    public BidiLevels(BidiLevel[] value) => this.levels = value;

    [LabelAttribute2("BidiLevel enum is int constant in Java already.")]
    public BidiLevels(int[] value)
    {
        levels = new BidiLevel[value.Length];
        for (int index = 0; index < value.Length; index++)
        {
            levels[index] = (BidiLevel)value[index];
        }
    }

    /// <summary>
    /// Size of internal array.
    /// </summary>
    public int Count() => this.levels.Length;

    public BidiLevel this[int index] => this.levels[index];
}
