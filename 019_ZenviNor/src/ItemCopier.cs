/*
 * Pops two items from the reader, the top one first, and requires the top to be a StringValue2 and
 * the one beneath it to be non-null. It then pushes a new StringValue2 holding the text of the
 * lower item. With a null reader or fewer than two items, it leaves everything unchanged.
 */
using System;

internal sealed class ItemCopier : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 2)
        {
            return;
        }

        StringValue2 text = reader.PopItem() as StringValue2;
        TypedValue source = reader.PopItem();
        if (text == null || source == null)
        {
            // Both items are already popped when this throws, so the reader has lost them.
            throw new Exception(ResourceStrings2.GetString(-923436368));
        }

        reader.PushItem(new StringValue2(source.GetText()));
    }
}
