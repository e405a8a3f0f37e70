/*
 * Swaps the six entries of an array taken from the reader's stack for the current context's
 * transform values, then pushes the array back. A null reader or context is ignored. An empty
 * stack, a non-array item or an array whose length is not 6 throws. A missing transform is
 * replaced by a new Transform2.
 */
using System;

internal sealed class AffineTransformApplier : NamedReference
{
    internal override void Accept(DocumentReader3 entity)
    {
        if (entity == null || entity.GetCurrentContext() == null)
            return;

        if (entity.GetItemCount() < 1)
        {
            throw new Exception("Entity object not containing required fields.");
        }

        TypedValue[] formats;
        if (!TypedValue.TryGetArray(entity.PopItem(), out formats))
        {
            throw new Exception("Entity object not containing required fields.");
        }

        if (formats.Length != 6)
        {
            throw new Exception("Entity object not containing required fields.");
        }

        var cadLineStyle = entity.GetCurrentContext().GetTransform();
        if (cadLineStyle == null)
        {
            cadLineStyle = new Transform2();
        }

        var values = cadLineStyle.GetValues();

        // Writes each transform value as a DoubleValue into the same slot of the popped array, so
        // the array object is reused rather than rebuilt.
        for (var i = 0; i < values.Length; i++)
        {
            formats[i] = new DoubleValue(values[i]);
        }

        entity.PushItem(new ArrayValue(formats));
    }
}
