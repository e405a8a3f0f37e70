/// <summary>
/// Yields indices below count in four interleaved passes: multiples of 8, then 4 plus multiples of
/// 8, then 2 plus multiples of 4, then odd numbers. For count 10, the first ten calls return 0, 8,
/// 4, 2, 6, 1, 3, 5, 7, 9.
/// </summary>
internal sealed class CodeLengthGenerator
{
    private readonly int count;
    private int index;
    private int passStart;
    private int pass;

    public CodeLengthGenerator(int count)
    {
        this.count = count;
        pass = 1;
    }

    public int NextCode()
    {
        int code;
        while (true)
        {
            code = ComputeCode();
            if (code > count - 1)
            {
                pass++;
                // Recording the current index as the pass start makes the new pass begin at its
                // own first value.
                passStart = index;
            }
            else
            {
                break;
            }
        }

        index++;

        return code;
    }

    private int ComputeCode()
    {
        switch (pass)
        {
            case 1:
                return index * 8;
            case 2:
                return 4 + (index - passStart) * 8;
            case 3:
                return 2 + (index - passStart) * 4;
            default:
                return 1 + (index - passStart) * 2;
        }
    }
}
