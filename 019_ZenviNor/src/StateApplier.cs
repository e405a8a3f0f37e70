/*
 * Passes an IntValueHolder3 element's value to the state's brush via bfcg().dkqt; any other
 * element type throws ArgumentException naming both types.
 */
using System;

internal sealed class StateApplier : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        IntValueHolder3 holder = element as IntValueHolder3;
        if (holder == null)
        {
            throw new ArgumentException(GetType().Name + ": " + element.GetType().Name);
        }
        state
            .GetBrush().bfcg().dkqt(holder.GetValue());
    }
}
