/*
 * Pops one item, requires it to be a dictionary, and passes it to the current context's cqqn
 * method.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class DictionaryMergeOp : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }
        // Both null checks come before the pop, so no item is consumed when there is no reader or
        // context.
        if (reader.GetCurrentContext() == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923432361));
        }
        Dictionary<TypedValue, TypedValue> dictionary;
        // A non-dictionary item has already been popped when this throws.
        if (!TypedValue.TryGetDictionary(reader.PopItem(), out dictionary))
        {
            throw new Exception(ResourceStrings2.GetString(-923432361));
        }
        reader.GetCurrentContext().cqqn(dictionary);
    }
}
