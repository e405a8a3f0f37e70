/// <summary>
/// Rule of kind TableRow whose TCfiFg returns false for any input and whose TCfiFw holds only while
/// QUJiFO() is false. Its three Ends checks look at a neighbouring node and compare its A() or s()
/// value with this rule's A().
/// </summary>
internal sealed class TableRowRule : qCf
{
    internal TableRowRule(xCf rule, int priority) : base(rule, priority)
    {
    }

    internal override bool TCfiFg(TCf t)
    {
        return false;
    }

    internal override kCf TCfiFx()
    {
        return kCf.TableRow;
    }

    internal bool EndsTableBlocksPair()
    {
        if (QUJiFd() == null || QUJiFd().QUJiFO())
        {
            return false;
        }

        TCf row = QUJiFd() as TCf;
        if (row.TCfiFx() != kCf.TableCell || !row.Q())
        {
            return false;
        }

        // The neighbour must be a TableCell with Q() set. For example, s() of 5 and A() of 4 gives
        // true.
        return row.s() - 1 == A();
    }

    internal bool EndsSpecialHeightTableBlockPair()
    {
        if (QUJiFd() == null || QUJiFd().QUJiFO())
        {
            return false;
        }

        TCf row = QUJiFd() as TCf;
        if (row.TCfiFx() != kCf.Row || !row.Q())
        {
            return false;
        }

        // This check is the same as EndsTableBlocksPair except that the neighbour must be of kind
        // Row.
        return row.s() - 1 == A();
    }

    internal bool EndsVMergedTableBlocksPair()
    {
        if (QUJiFv() == null || QUJiFv().QUJiFO() || QUJiFv().QUJiFv() == null)
        {
            return false;
        }

        TCf table = QUJiFv().QUJiFv() as TCf;
        if (table.TCfiFx() != kCf.TableRow || !table.Q())
        {
            return false;
        }

        // The node two QUJiFv steps away must be a TableRow with Q() set, and its A() must be
        // exactly 2 less than this one's, for example 3 and 5.
        return table.A() + 2 == A();
    }

    protected override bool TCfiFw()
    {
        return !QUJiFO();
    }
}
