using System;

internal sealed class TransformMatrixHandler : NamedReference
{
    /// <summary>
    /// Takes either a six-number matrix with a number under it, or a single number applied to the
    /// current context transform.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        // With no reader or no current context the operator does nothing and leaves the stack
        // alone.
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923437115));
        }
        TypedValue item = reader.PopItem();
        TypedValue[] last;
        Transform2 transform;
        bool isScalar;
        double value = 0d;
        if (TypedValue.TryGetArray(item, out last))
        {
            isScalar = false;
            // A matrix operand must hold exactly six numbers; any non-numeric element also fails.
            if (last.Length != 6)
            {
                throw new Exception(ResourceStrings2.GetString(-923437115));
            }
            double[] array = new double[last.Length];
            for (int i = 0; i < last.Length; i++)
            {
                if (!TypedValue.TryGetDouble(last[i], out array[i]))
                {
                    throw new Exception(ResourceStrings2.GetString(-923437115));
                }
            }
            transform = ShapeExtensions2.ToMatrix(array);
        }
        else if (TypedValue.TryGetDouble(item, out value))
        {
            isScalar = true;
            // Falls back to a new default transform when the context has none.
            transform = ((reader.GetCurrentContext().cqpz() == null) ? new Transform2() : reader.GetCurrentContext().cqpz());
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923437115));
        }
        // The matrix form needs a second, numeric operand below the array.
        if (!isScalar && !TypedValue.TryGetDouble(reader.PopItem(), out value))
        {
            throw new Exception(ResourceStrings2.GetString(-923437115));
        }
        transform.ayoi(value);
        // Only the matrix form writes its result back: the array is refilled with the updated
        // values and pushed again.
        if (!isScalar)
        {
            double[] array2 = transform.ayny();
            for (int j = 0; j < array2.Length; j++)
            {
                last[j] = new DoubleValue(array2[j]);
            }
            reader.PushItem(new ArrayValue(last));
        }
    }
}
