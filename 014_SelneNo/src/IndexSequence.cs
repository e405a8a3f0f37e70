/// <summary>
/// Yields each index below count once, in four interleaved passes: every eighth from 0, every
/// eighth from 4, every fourth from 2, then every odd index. For a count of 10, the calls return 0,
/// 8, 4, 2, 6, 1, 3, 5, 7, 9.
/// </summary>
internal sealed class IndexSequence
{
    private readonly int count;
    private int position;
    private int passStart;
    private int pass;

    public IndexSequence(int count)
    {
        this.count = count;
        this.pass = 1;
    }

    public int NextIndex()
    {
        int index;
        while (true)
        {
            index = this.ComputeIndex();
            if (index <= this.count - 1)
            {
                break;
            }

            // An out-of-range index ends the pass, and resetting passStart makes the next pass
            // start its offsets at zero.
            this.pass++;
            this.passStart = this.position;
        }

        this.position++;
        return index;
    }

    private int ComputeIndex()
    {
        switch (this.pass)
        {
            case 1:
                return this.position * 8;
            case 2:
                return 4 + (this.position - this.passStart) * 8;
            case 3:
                return 2 + (this.position - this.passStart) * 4;
            default:
                return 1 + (this.position - this.passStart) * 2;
        }
    }
}
