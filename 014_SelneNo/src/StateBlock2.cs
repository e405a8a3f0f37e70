/// <summary>
/// Adds one unsigned state value to RenderState. CopyStateFrom copies that value first and then
/// copies the base state through RenderState.CopyFrom.
/// </summary>
internal sealed class StateBlock2 : RenderState
{
    private uint stateValue;

    public uint GetStateValue() => this.stateValue;

    public void SetStateValue(uint value)
    {
        this.stateValue = value;
    }

    public void CopyStateFrom(StateBlock2 clone)
    {
        this.SetStateValue(clone.GetStateValue());
        base.CopyFrom(clone);
    }
}
