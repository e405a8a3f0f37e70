/*
 * Handles only IndexSpan elements: it builds a layout writer from the span's start index and the
 * render state, then has the state's brush fill the span from its offsets to its end index; any
 * other element type throws ArgumentException.
 */
using ZenviNor;

internal sealed class ElementVisitor3 : ProcessorBase2
{
    public override void Process(
        Element5 layoutElement,
        bool fillBackgroundColor,
        IRenderState dataSource)
    {
        if (!(layoutElement is IndexSpan span))
            throw new System.ArgumentException(this.GetType().Name + "cannot process argument of type" +
                                               layoutElement.GetType().Name);
        LayoutWriter backGroundColor = PageBuilder.Build(span.GetStartIndex(), dataSource);
        dataSource.GetBrush().FillSpan(span.GetYOffset(), span.GetXOffset(), backGroundColor, span.GetEndIndex());
    }
}
