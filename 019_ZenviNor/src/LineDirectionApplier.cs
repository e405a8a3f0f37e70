/*
 * Replaces the top stack item, read as degrees, with its cosine. A null reader or an empty stack
 * leaves everything unchanged.
 */
using System;

    internal sealed class LineDirectionApplier : NamedReference
    {
        internal override void Accept(DocumentReader3 reader)
        {

            if (reader == null)
                return;

            if (reader.GetItemCount() < 1)
                return;

            double angleDegrees;
            // A non-numeric item has already been popped when this throws.
            if (TypedValue.TryGetDouble(reader.PopItem(), out angleDegrees) == false)
                throw new Exception(ResourceStrings2.GetString(-923436852));

            // For example, 60 degrees pushes 0.5.
            reader.PushItem(new DoubleValue(Math.Cos((angleDegrees * Math.PI) / 180.0)));
        }
    }
