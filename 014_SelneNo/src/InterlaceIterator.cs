/// <summary>
/// Returns, one call at a time, the row numbers of a four-pass interlaced image: every 8th row from
/// 0, every 8th from 4, every 4th from 2, then every 2nd from 1. When the next row of a pass would
/// reach the height, NextIndex moves on to the next pass, so height 10 gives 0,8,4,2,6,1,3,5,7,9.
/// </summary>
internal sealed class InterlaceIterator
{
    private readonly int height;
    private int index;
    private int passStart;
    private int pass;

    public InterlaceIterator(int height)
    {
        this.height = height;
        this.pass = 1;
    }

    public int NextIndex()
    {
        var row = this.ComputeRow();

        while (row >= this.height)
        {
            this.pass++;
            this.passStart = this.index;

            row = this.ComputeRow();
        }

        //real index
        this.index++;

        return row;
    }

    private int ComputeRow()
    {
        switch (this.pass)
        {
            case 1:
                return this.index * 8;
            case 2:
                return 4 + (this.index - this.passStart) * 8;
            case 3:
                return 2 + (this.index - this.passStart) * 4;
            default:
                return 1 + (this.index - this.passStart) * 2;
        }
    }
}
