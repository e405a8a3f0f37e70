/*
 * Pops an array from the reader's stack and overwrites its leading slots with the reader's scopes,
 * innermost first, each wrapped in a PropertyDictionary. It then pushes an array over the same
 * elements.
 */
using System;

/// <summary>
/// Replaces the array on top of the stack with the reader's scopes in reverse order.
/// </summary>
internal sealed class ReverseArrayHandler : NamedReference
{
    /// <inheritdoc/>
    internal override void Accept(DocumentReader3 reader)
    {
        ArrayValue newList;

        if (reader == null)
            return;

        if (reader.GetItemCount() < 1)
            throw new Exception(ResourceStrings2.GetString(-923436124));

        newList = reader.PopItem() as ArrayValue;
        if (newList == null)
            throw new Exception(ResourceStrings2.GetString(-923436124));

        TypedValue[] newListCollection = newList.GetArray();
        // The array must have at least one slot per scope; slots beyond the scope depth keep their
        // old values.
        if (newListCollection == null || newListCollection.Length < reader.GetScopeDepth())
            throw new Exception(ResourceStrings2.GetString(-923436124));

        // Slot i receives the scope at depth (depth - 1 - i); with depth 3, slots 0, 1 and 2 get
        // scopes 2, 1 and 0.
        for (int i = 0; i < reader.GetScopeDepth(); i++)
            {
            newListCollection[i] = new PropertyDictionary(reader.GetScopeAtDepth((reader.GetScopeDepth() - 1) - i));
        }
        reader.PushItem(new ArrayValue(newListCollection));
    }
}
