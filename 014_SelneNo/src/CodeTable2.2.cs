/// <summary>
/// Level rises until MaxCode, 2^(3·Level), reaches size; size 100 gives Level 3 and MaxCode 512.
/// ClearCode is then 256+8·Level (280), followed by EndCode, FirstCode and NextCode.
/// </summary>
internal sealed class CodeTable2
{
    public int ClearCode;
    public int EndCode;
    public int FirstCode;
    public int MaxCode;
    public int NextCode;
    public int Level;

    public CodeTable2(int size)
    {
        Level = 1;
        MaxCode = 1 + (1 << 3 * Level) - 1;
        while (MaxCode < size)
        {
            Level++;
            MaxCode = 1 + (1 << 3 * Level) - 1;
        }

        ClearCode = 256 + 8 * Level;
        EndCode = ClearCode + 1;
        FirstCode = EndCode + 1;
        NextCode = FirstCode + 1;
    }
}
