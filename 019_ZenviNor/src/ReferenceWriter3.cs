/*
 * Accepts only PairedValueHolder elements and throws ArgumentException for any other type. It
 * builds a layout from the first value and the render state, then passes that layout and the
 * second value to the brush's bfct.
 */
using System;

internal sealed class ReferenceWriter3 : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        PairedValueHolder pair = element as PairedValueHolder;
        if (pair == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }
        LayoutWriter layout = PageBuilder.Build(pair.GetFirst(), state);
        state.GetBrush().bfct(layout, pair.GetSecond());
    }
}
