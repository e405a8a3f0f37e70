/*
 * Requires the element to be a node reference, then sets its target, cast to a cancellation token,
 * on the render state's brush context; any other element type throws.
 */
using System;

internal sealed class EntityWriter6 : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        NodeReference reference = element as NodeReference;
        if (reference == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        state.GetBrush().GetContext().SetCancellationToken((CancellationToken2)reference.GetTarget());
    }
}
