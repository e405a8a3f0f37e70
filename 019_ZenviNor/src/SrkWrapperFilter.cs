/*
 * Replaces the number on top of a reader's item stack with a string value made from it.
 */
using System;

internal sealed class SrkWrapperFilter : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // A null reader is ignored without error.
        if (reader == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923432138));
        }
        // The item is popped before its type is checked, so a non-number is removed even when the
        // call then throws.
        TypedValue item = reader.PopItem();
        if (!(item is NumericValue2))
        {
            throw new Exception(ResourceStrings2.GetString(-923432138));
        }
        reader.PushItem(new StringValue2(((NumericValue2)item).GetValue()));
    }
}
