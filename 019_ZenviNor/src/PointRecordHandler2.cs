/*
 * Pops two values from the reader's stack and stores them as the current context's point. The item
 * on top becomes y and the one below it becomes x. Each must be a NumericValue2 or a DoubleValue,
 * which is read through Magnitude.
 */
using System;

internal sealed class PointRecordHandler2 : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        DocumentReader3 current = reader;
        if (current == null)
            return;
        // Fewer than two items, or either item of another type, throws; in the type case both
        // items have already been popped.
        if (reader.GetItemCount() < 2)
            throw new Exception(ResourceStrings2.GetString(-923437685));
        // E.g. after pushing 3 and then 7, the first pop gives 7 for y and the second gives 3 for
        // x, so the point is (3, 7).
        TypedValue first = reader.PopItem();
        TypedValue second = reader.PopItem();
        double x;
        if (second is NumericValue2)
        {
            x = ((NumericValue2)second).GetValue();
        }
        else
        {
            if (!(second is DoubleValue))
                throw new Exception(ResourceStrings2.GetString(-923437685));
            x = ((DoubleValue)second).Magnitude();
        }
        double y;
        if (first is NumericValue2)
        {
            y = ((NumericValue2)first).GetValue();
        }
        else
        {
            if (!(first is DoubleValue))
                throw new Exception(ResourceStrings2.GetString(-923437685));
            y = ((DoubleValue)first).Magnitude();
        }
        reader.GetCurrentContext().SetPoint(new Vector3D2(x, y));
    }
}
