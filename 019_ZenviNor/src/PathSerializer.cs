/*
 * Accepts only elements that are CachedCountProvider instances, builds a LayoutWriter from the
 * element's count and the render state, and adds it to the state's brush.
 */
using System;

internal sealed partial class PathSerializer : ProcessorBase2
{
    public override void Process(Element5 element, bool flag, IRenderState state)
    {
        CachedCountProvider countProvider = element as CachedCountProvider;
        if (!(element is CachedCountProvider))
        {
            // Any other element type fails with an ArgumentException that names both this
            // processor's type and the element's type.
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        LayoutWriter layoutWriter = PageBuilder.Build(countProvider.GetCount(), state);
        state.GetBrush().Add(layoutWriter);
    }
}
