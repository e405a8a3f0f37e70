internal sealed class IndexState
{
    public int Start;
    public int End;
    public int Current;

    public IndexState(int start, int end)
    {
        Start = start;
        End = end;
        Current = 0;
    }
}
