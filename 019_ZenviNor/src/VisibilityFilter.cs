/*
 * Marks the top item of the reader with the Reference flag and pushes it back, leaving the item
 * count unchanged; a null popped item throws.
 */
using System;

internal sealed class VisibilityFilter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null) return;

        // skip reading if there are no values
        if (reader.GetItemCount() < 1) return;

        var code = reader.PopItem();
        if (code != null)
        {
            code.SetTypeInfo(BlockFlags.Reference);
            reader.PushItem(code);
            return;
        }
        else
        {
            throw new Exception(ResourceStrings2.GetString(-923436438));
        }
    }
}
