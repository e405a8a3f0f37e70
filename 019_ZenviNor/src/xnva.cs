/*
 * Two NamedReference handlers act on a DocumentReader3, and both do nothing when given null.
 * RecordCloseHandler calls cqqp on the current context. CoordinatePairHandler takes five numeric
 * operands from the document, builds two two-component vectors from the first four, and passes
 * them to cqrc with the fifth.
 */
using System;

internal sealed class RecordCloseHandler : NamedReference
{
    internal override void Accept(DocumentReader3 document)
    {
        if (document == null)
        {
            return;
        }
        document.GetCurrentContext().cqqp();
    }
}

internal sealed class CoordinatePairHandler : NamedReference
{
    internal override void Accept(DocumentReader3 document)
    {
        if (document == null)
        {
            return;
        }
        // Fewer than five items throws before anything is popped.
        if (document.GetItemCount() < 5)
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        // The first item popped becomes the fifth operand, so items popping as 5, 4, 3, 2, 1 give
        // vectors (1, 2) and (3, 4) and a final value of 5.
        TypedValue pathParameter4 = document.PopItem();
        TypedValue pathParameter3 = document.PopItem();
        TypedValue pathParameter2 = document.PopItem();
        TypedValue pathParameter1 = document.PopItem();
        TypedValue pathParameter = document.PopItem();
        double num;
        double num1;
        double num2;
        double num3;
        double num4;
        // Each operand must be a NumericValue2, read through GetValue, or a DoubleValue, read
        // through Magnitude. Anything else throws with the same message as the count check, after
        // all five items have already been popped.
        if (pathParameter is NumericValue2)
        {
            num = ((NumericValue2)pathParameter).GetValue();
        }
        else if (pathParameter is DoubleValue)
        {
            num = ((DoubleValue)pathParameter).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        if (pathParameter1 is NumericValue2)
        {
            num1 = ((NumericValue2)pathParameter1).GetValue();
        }
        else if (pathParameter1 is DoubleValue)
        {
            num1 = ((DoubleValue)pathParameter1).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        if (pathParameter2 is NumericValue2)
        {
            num2 = ((NumericValue2)pathParameter2).GetValue();
        }
        else if (pathParameter2 is DoubleValue)
        {
            num2 = ((DoubleValue)pathParameter2).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        if (pathParameter3 is NumericValue2)
        {
            num3 = ((NumericValue2)pathParameter3).GetValue();
        }
        else if (pathParameter3 is DoubleValue)
        {
            num3 = ((DoubleValue)pathParameter3).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        if (pathParameter4 is NumericValue2)
        {
            num4 = ((NumericValue2)pathParameter4).GetValue();
        }
        else if (pathParameter4 is DoubleValue)
        {
            num4 = ((DoubleValue)pathParameter4).Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441724));
        }
        document.GetCurrentContext().cqrc(new Vector3D2(num, num1), new Vector3D2(num2, num3), num4);
    }
}
