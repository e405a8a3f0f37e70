/*
 * Accepts only CounterHolder2 elements and otherwise throws ArgumentException naming this type and
 * the element's type. It builds a layout from the holder's counter and the render state and sets
 * it on the brush, leaving the brush unchanged when Build returns null.
 */
using System;

internal sealed class StyleApplier2 : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        CounterHolder2 holder = element as CounterHolder2;
        if (holder == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        LayoutWriter layout = PageBuilder.Build(holder.GetCounter(), state);
        if (layout != null)
        {
            state.GetBrush().SetProperty(ClipHandle.Layout, layout);
        }
    }
}
