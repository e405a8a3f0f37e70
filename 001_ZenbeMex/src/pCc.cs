/// <summary>
/// A node of kind Row whose TCfiFw is always false. TCfiFg accepts another node only if it is a
/// Cell, QUJiFO is false, LCc.D returns null, FCc.d agrees, and this node does not follow a Table
/// node from QUJiFv whose A() plus one equals this node's s().
/// </summary>
internal sealed class pCc : qCf
{
    internal pCc(xCf owner, int index) : base(owner, index) { }

    internal override bool TCfiFg(TCf other)
    {
        if (other.TCfiFx() != kCf.Cell)
            return false;
        if (QUJiFO())
            return false;
        if (this.IsDirectlyAfterTable())
            return false;
        if (LCc.D(kCf.Row, this, other) != null)
            return false;
        return FCc.d(this, other);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override kCf TCfiFx()
    {
        return kCf.Row;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool TCfiFw()
    {
        return false;
    }

    private bool IsDirectlyAfterTable()
    {
        if ((QUJiFv() == null) || (QUJiFv().QUJiFO()))
            return false;
        TCf previous = (TCf)QUJiFv();
        if (previous.TCfiFx() != kCf.Table)
            return false;
        return previous.A() + 1 == this.s();
    }
}
