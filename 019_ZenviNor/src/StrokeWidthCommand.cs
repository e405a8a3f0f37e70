/*
 * Pops one operand as a stroke width and passes it to the current context's cqqw. A missing or
 * non-numeric operand, or one below 1.0, raises the same exception.
 */
using System;

internal sealed class StrokeWidthCommand : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // Without a reader or a context, nothing is popped.
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923432319));
        }
        double width;
        if (!TypedValue.TryGetDouble(reader.PopItem(), out width))
        {
            throw new Exception(ResourceStrings2.GetString(-923432319));
        }
        if (width < 1.0)
        {
            throw new Exception(ResourceStrings2.GetString(-923432319));
        }
        reader.GetCurrentContext().cqqw(width);
    }
}
