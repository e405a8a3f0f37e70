/// <summary>
/// Pops a register index, then a value, and stores the value in that register; the shared Instance
/// keeps no state between calls.
/// </summary>
internal sealed class PassThroughVisitor : ApplierBase
{
    public PassThroughVisitor()
    {
    }

    public static readonly PassThroughVisitor Instance = new PassThroughVisitor();

    public override void Execute(DecodeState state)
    {
        // The index must be on top of the stack, above the value.
        int index = state.PopValue().ToInt32();
        BigNumber value = state.PopValue();
        state.SetRegister(index, value);
    }
}
