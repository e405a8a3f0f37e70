/// <summary>
/// Copies the counter from a CounterState3 element onto the style of the render state's brush. Any
/// other element type is rejected with ArgumentException.
/// </summary>
internal sealed class PathCommandApplier : ProcessorBase2
{
    public override void Process(Element5 element, bool isLast, IRenderState state)
    {
        CounterState3 counterState = element as CounterState3;

        if (counterState == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        state.GetBrush().GetStyle().SetCounter(counterState.GetCounter());
    }
}
