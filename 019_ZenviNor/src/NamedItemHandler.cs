using System;

/// <summary>
/// Takes a dictionary and its name from the stack, registers it and pushes the dictionary back.
/// </summary>
internal sealed class NamedItemHandler : NamedReference
{
    /// <inheritdoc/>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
            return;

        // The dictionary must be on top of the stack and its name directly below it.
        if (reader.GetItemCount() < 2)
            throw new Exception(ResourceStrings2.GetString(-923436057));

        PropertyDictionary pairInList = reader.PopItem() as PropertyDictionary;
        if (pairInList == null)
            throw new Exception(ResourceStrings2.GetString(-923436057));

        string acadValue;

        if (!TypedValue.TryGetString(reader.PopItem(), out acadValue))
            throw new Exception(ResourceStrings2.GetString(-923436057));

        // A null or empty name is rejected before the entry is added.
        if (String.IsNullOrEmpty(acadValue))
            throw new Exception(ResourceStrings2.GetString(-923436057));

        reader.AddEntry(acadValue, pairInList);
        // The dictionary is pushed back, so the stack loses only the name.
        reader.PushItem(pairInList);
    }
}
