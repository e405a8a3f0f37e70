/*
 * Replaces the item on top of the reader's stack with its transform. A top item that is not an
 * ITransformProvider is removed and an Exception is thrown, and a null reader does nothing.
 */
using System;

internal sealed class ExtendedDataWriter2 : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        TypedValue item = reader.PopItem();
        if (item is ITransformProvider)
        {
            reader.PushItem(((ITransformProvider)item).GetTransform());
            return;
        }

        throw new Exception(ResourceStrings2.GetString(-923438775));
    }
}
