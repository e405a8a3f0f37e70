/*
 * Runs one stack operator: it pops five numbers, passes two points and a final value to the
 * current context's cqrd, and pushes the start and end coordinates of the resulting arc. Operands
 * are popped in reverse, so the stack must hold first x, first y, second x, second y and the last
 * value, with the last value on top.
 */
using System;

internal sealed class EllipseArcCommand : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // A null reader is ignored without touching any stack.
        if (reader == null)
        {
            return;
        }
        // The count is checked before any pop, so a short stack is left unchanged when this
        // throws.
        if (reader.GetItemCount() < 5)
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }
        TypedValue lastOperand = reader.PopItem();
        TypedValue secondYOperand = reader.PopItem();
        TypedValue secondXOperand = reader.PopItem();
        TypedValue firstYOperand = reader.PopItem();
        TypedValue firstXOperand = reader.PopItem();

        // Each operand may be a NumericValue2 or a DoubleValue. Any other type throws the same
        // exception, but only after all five operands have already been popped.
        double firstX;
        if (firstXOperand is NumericValue2 firstXNumeric)
        {
            firstX = firstXNumeric.GetValue();
        }
        else if (firstXOperand is DoubleValue firstXDouble)
        {
            firstX = firstXDouble.Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }

        double firstY;
        if (firstYOperand is NumericValue2 firstYNumeric)
        {
            firstY = firstYNumeric.GetValue();
        }
        else if (firstYOperand is DoubleValue firstYDouble)
        {
            firstY = firstYDouble.Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }

        double secondX;
        if (secondXOperand is NumericValue2 secondXNumeric)
        {
            secondX = secondXNumeric.GetValue();
        }
        else if (secondXOperand is DoubleValue secondXDouble)
        {
            secondX = secondXDouble.Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }

        double secondY;
        if (secondYOperand is NumericValue2 secondYNumeric)
        {
            secondY = secondYNumeric.GetValue();
        }
        else if (secondYOperand is DoubleValue secondYDouble)
        {
            secondY = secondYDouble.Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }

        double lastValue;
        if (lastOperand is NumericValue2 lastNumeric)
        {
            lastValue = lastNumeric.GetValue();
        }
        else if (lastOperand is DoubleValue lastDouble)
        {
            lastValue = lastDouble.Magnitude();
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923441733));
        }

        EllipseArcConverter arc = reader.GetCurrentContext().cqrd(new Vector3D2(firstX, firstY), new Vector3D2(secondX, secondY), lastValue);
        Vector3D2 start = arc.StartPoint();
        Vector3D2 end = arc.EndPoint();
        // Pushes start x, start y, end x and end y in that order, leaving end y on top; overall
        // the stack shrinks by one item.
        reader.PushItem(new DoubleValue(start.GetX()));
        reader.PushItem(new DoubleValue(start.GetY()));
        reader.PushItem(new DoubleValue(end.GetX()));
        reader.PushItem(new DoubleValue(end.GetY()));
    }
}
