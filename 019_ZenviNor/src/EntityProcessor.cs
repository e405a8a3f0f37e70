/*
 * Applies an indexed element's target value, cast to component flags, to the render state's brush
 * settings.
 */
using System;

internal sealed class EntityProcessor : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        IndexedTarget target = element as IndexedTarget;
        // Any other element type raises ArgumentException naming this processor and the element's
        // type.
        if (target == null)
            throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);

        state.GetBrush().GetSettings().ApplyFlags((ComponentFlags)target.Target());
    }
}
