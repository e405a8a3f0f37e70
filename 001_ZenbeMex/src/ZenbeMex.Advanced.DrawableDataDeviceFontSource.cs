/// <summary>
/// Stack operation that pops the top number and pushes its absolute value, e.g. -5 becomes 5.
/// </summary>
internal sealed class ModelCloner : ApplierBase
{
    public ModelCloner()
    {
    }

    public static readonly ModelCloner Instance = new ModelCloner();

    public override void Execute(DecodeState state)
    {
        BigNumber value = state.PopValue();
        state.PushValue(new BigNumber(value.GetValue().Abs()));
    }
}
