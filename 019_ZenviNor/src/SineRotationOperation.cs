/*
 * Replaces the top item of the reader's stack with the sine of that value read as degrees, so 30
 * gives about 0.5.
 */
using System;

internal sealed class SineRotationOperation : NamedReference
{
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null)
            return;

        if (reader.GetItemCount() < 1)
            return;

        // A null reader or an empty stack leaves everything unchanged. A non-numeric item has
        // already been popped when the exception is thrown.
        double angle;
        if (TypedValue.TryGetDouble(reader.PopItem(), out angle))
        {
            reader.PushItem(new DoubleValue(Math.Sin(angle * Math.PI / 180)));
        }
        else
            throw new Exception("Cannot convert value to a rational number");
    }
}
