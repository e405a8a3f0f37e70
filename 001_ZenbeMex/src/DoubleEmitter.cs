/// <summary>
/// Duplicates the top value of the decode state's stack by popping it and pushing it twice.
/// </summary>
internal sealed class DoubleEmitter : ApplierBase {
    public DoubleEmitter() {
    }
    public static readonly DoubleEmitter Instance = new DoubleEmitter();
    public override void Process(DecodeState state) {
        BigNumber value = state.PopValue();
        state.PushValue(value);
        state.PushValue(value);
    }
}
