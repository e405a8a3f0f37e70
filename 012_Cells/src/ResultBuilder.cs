/// <summary>
/// Gathers integers into a list and hands them back as one cell: WritePage appends a value,
/// WriteRange appends a consecutive run, Move discards what was gathered, and Current wraps the
/// list in an Alternation over an IntColumn. Seek, Peek, Find and FindFrom do no lookup here.
/// </summary>
internal sealed class ResultBuilder : ICursorOps
{
    private IntList quf = new IntList();

    public void Move(int a, int b)
    {
        quf = new IntList();
    }

    public Cell2 Current()
    {
        // A null or empty list yields the shared sentinel rather than an empty column.
        if (quf == null)
        {
            return ArgumentSentinels.Instance;
        }
        if (quf.GetCount() == 0)
        {
            return ArgumentSentinels.Instance;
        }
        return new Alternation(new IntColumn(quf.ToArray(true)), false, 0, quf.GetCount(), 0, 1, ArgumentSentinels.Instance);
    }

    public bool Seek(Cell2 a, bool b)
    {
        return false;
    }

    public bool Peek(Cell2 a, bool b)
    {
        return false;
    }

    public Cell2 WritePage(int a)
    {
        quf.Add(a);
        return null;
    }

    public Cell2 WriteRange(int a, int b)
    {
        for (int i = 0; i < b; i++)
        {
            // For a=5, b=3 this appends 5, 6, 7; a b of zero or less adds nothing.
            quf.Add(i + a);
        }
        return null;
    }

    public Cell2 Find(Cell2 a, EvalContext b, bool e)
    {
        return null;
    }

    public Cell2 FindFrom(Cell2 a, EvalContext b, bool e, int g)
    {
        return null;
    }
}
