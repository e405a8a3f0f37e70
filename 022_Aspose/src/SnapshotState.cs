/// <summary>
/// Passes 2 to the SizedItem base and holds a single ValueNode2 state, which CopyFrom and GetValue
/// carry between instances along with the aqtz value.
/// </summary>
internal sealed class SnapshotState : SizedItem
{
    private ValueNode2 state;
    public SnapshotState()
    : base(2)
    {
    }
    public ValueNode2 GetState()
    {
        return this.state;
    }
    public void SetState(ValueNode2 a)
    {
        this.state = a;
    }
    public override ValueNode2 CopyFrom(ValueNode2 a)
    {
        // pxo is set from the source before the check, so this instance is already changed when
        // the exception is thrown.
        this.pxo(a.aqtz());
        if (a.pxo() == 2)
        {
            this.SetState(((SnapshotState)a).GetState());
        }
        else
        {
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    public override ValueNode2 GetValue()
    {
        SnapshotState copy = new SnapshotState();
        copy.SetState(this.GetState());
        copy.pxo(this.aqtz());
        return copy;
    }
}
