using System;

internal sealed class PointRecordHandler : ProcessorBase2
{
    public override void Process(Element5 element, bool boundsOnly, IRenderState state)
    {
        var segment = element as LineSegment3;
        if (segment == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        if (boundsOnly)
        {
            state.SetClipBounds(segment.GetArea());
            return;
        }

        ZenviNor.Point start = segment.GetStart();
        state.GetBrush().cmhs(segment.GetArea(), segment.GetEnd(), start);
        state.GetBrush().cmif((ZenviNor.PointF)start);
    }
}
