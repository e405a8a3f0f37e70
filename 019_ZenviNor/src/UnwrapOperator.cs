/*
 * Pops the top item and, if it is a property dictionary, pushes its max count as a number; an
 * empty stack or a null reader does nothing.
 */
using System;

internal sealed class UnwrapOperator : NamedReference
{
    internal override void Accept(DocumentReader3 stream)
    {
        if (stream == null)
            return;

        if (stream.GetItemCount() < 1)
        {
            return;
        }

        TypedValue item = stream.PopItem();
        if (item is PropertyDictionary dictionary)
        {
            stream.PushItem(new NumericValue2(dictionary.GetMaxCount()));
            return;
        }

        // The popped item is not restored, so a wrong type leaves the stack one item shorter.
        throw new Exception(ResourceStrings2.GetString(-923438083));
    }
}
