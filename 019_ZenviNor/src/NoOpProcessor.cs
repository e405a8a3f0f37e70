/// <summary>
/// Accepts every element and does nothing, whatever the flag or render state.
/// </summary>
internal sealed class NoOpProcessor : ProcessorBase2 {
    public override void Process(Element5 element, bool flag, IRenderState state) {
    }
}
