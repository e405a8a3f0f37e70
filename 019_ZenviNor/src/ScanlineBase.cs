/// <summary>
/// Alternates between two entries in a pair of tables whose order is set by whiteFirst: white first
/// gives the ARGB pair (white, black) and the values (25500, 0). IncrementWrap steps an index
/// 0→1→0. Advance moves currentIndex this way and also counts the step in totalCount. NextIndex
/// returns the following index without changing any state. Reset3 returns currentIndex to 0 but
/// leaves totalCount and counts as they are. The counts array holds size+1 entries, so a size of 8
/// gives 9.
/// </summary>
internal class ScanlineBase
{
    protected readonly int[] forwardTable;
    protected int[] counts;
    protected int totalCount;
    protected int currentIndex;
    private readonly int[] tableValues;
    public ScanlineBase(int size, bool whiteFirst)
    {
        if (whiteFirst)
        {
            this.forwardTable = new int[] { ColorUtilities.GetWhiteArgb(), ColorUtilities.GetBlackArgb() };
            this.tableValues = new int[] { 25500, 0 };
        }
        else
        {
            this.forwardTable = new int[] { ColorUtilities.GetBlackArgb(), ColorUtilities.GetWhiteArgb() };
            this.tableValues = new int[] { 0, 25500 };
        }
        this.counts = new int[size + 1];
    }
    public int GetTableValue()
    {
        return this.tableValues[this.currentIndex];
    }
    public int NextIndex()
    {
        int index = this.currentIndex;
        this.IncrementWrap(ref index);
        return index;
    }
    public int CurrentIndex()
    {
        return this.currentIndex;
    }
    public int[] Counts()
    {
        return this.counts;
    }
    public void Reset3()
    {
        this.currentIndex = 0;
    }
    public void Advance()
    {
        this.totalCount = this.totalCount + 1;
        this.IncrementWrap(ref this.currentIndex);
    }
    protected void IncrementWrap(ref int index)
    {
        index = index + 1;
        if (index == 2)
        {
            index = 0;
        }
    }
}
