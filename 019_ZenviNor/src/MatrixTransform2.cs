/*
 * Stack operator that takes three arrays from the reader: two six-number operands, with a
 * six-element result array on top. It builds a Transform2 from the first operand and applies ayoh
 * with the second operand's transform. It then writes the six values from ayny into the result
 * array as DoubleValue items and pushes that result item back.
 */
using System;
using System.Numerics;

internal sealed class MatrixTransform2 : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // With no reader or no current context, the operator does nothing and leaves the stack as
        // it is.
        if (reader == null || reader.GetCurrentContext() == null)
            return;
        if (reader.GetItemCount() < 3)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923441313));
        }

        // Items are popped before each is checked, so on any failure the items already popped are
        // not put back.
        TypedValue resultItem = reader.PopItem();
        TypedValue[] result;
        if (!TypedValue.TryGetArray(resultItem, out result))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923441313));
        }

        TypedValue[] second;
        if (!TypedValue.TryGetArray(reader.PopItem(), out second))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923441313));
        }

        TypedValue[] first;
        if (!TypedValue.TryGetArray(reader.PopItem(), out first))
        {
            throw new System.Exception(ResourceStrings2.GetString(-923441313));
        }

        if (result.Length != 6 || second.Length != 6 || first.Length != 6)
            throw new System.Exception(ResourceStrings2.GetString(-923441313));
        double[] firstValues = new double[first.Length];
        for (int i = 0; i < first.Length; i++)
        {
            if (!TypedValue.TryGetDouble(first[i], out firstValues[i]))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923441313));
            }
        }
        double[] secondValues = new double[second.Length];
        for (int i = 0; i < second.Length; i++)
        {
            if (!TypedValue.TryGetDouble(second[i], out secondValues[i]))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923441313));
            }
        }
        Transform2 matrix = ShapeExtensions2.ToMatrix(firstValues);
        matrix.ayoh(ShapeExtensions2.ToMatrix(secondValues));
        double[] combined = matrix.ayny();
        // The result array's previous contents are never read; only its length must be 6.
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new DoubleValue(combined[i]);
        }
        reader.PushItem(resultItem);
    }
}
