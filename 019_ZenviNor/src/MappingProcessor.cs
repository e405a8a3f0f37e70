/*
 * Pops one item as a key and looks for a scope holding it. On a hit it pushes the scope as a
 * PropertyDictionary and then true, otherwise only false. A null reader does nothing, and an empty
 * stack throws.
 */
using System.Collections.Generic;

internal sealed class MappingProcessor : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;

        if (reader.GetItemCount() < 1)
            throw new System.Exception(ResourceStrings2.GetString(-923431513));
        TypedValue key = reader.PopItem();
        Dictionary<TypedValue, TypedValue> scope = reader.FindScopeContaining(key);
        if (scope != null)
        {
            reader.PushItem(new PropertyDictionary(scope));
            reader.PushItem(new BooleanValue(true));
        }
        else
            reader.PushItem(new BooleanValue(false));
    }
}
