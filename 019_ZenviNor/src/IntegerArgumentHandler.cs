/*
 * Pops one item from the reader's stack, converts it to an int and passes it to the current
 * context's cqqx; an empty stack or a non-integer item throws.
 */
using System;

internal sealed class IntegerArgumentHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }

        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923432586));
        }

        // The item is popped before conversion, so a failed conversion has still removed it.
        if (!TypedValue.TryGetInt(reader.PopItem(),
                out int value))
        {
            throw new Exception(ResourceStrings2.GetString(-923432586));
        }

        reader.GetCurrentContext().cqqx(value);
    }
}
