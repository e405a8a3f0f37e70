using System;

internal sealed class ArrayBlockVisitor : ProcessorBase2
{
    /// <summary>
    /// Only PointRecord elements are accepted; any other element type throws.
    /// </summary>
    public override void Process(Element5 element, bool updateOrigin, IRenderState state)
    {
        var record = element as PointRecord;
        if (record == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        if (updateOrigin)
        {
            // When updating the origin, each point replaces the previous one, so only the last
            // point remains as the origin.
            for (int i = 0; i < record.GetPoints().Length; i++)
            {
                state.SetOrigin(record.GetPoints()[i]);
            }

            return;
        }

        // Otherwise the points are added to the brush, and the origin is left untouched.
        state.GetBrush().AddPoints(PointConverter2.ToPointF(record.GetPoints()));
    }
}
