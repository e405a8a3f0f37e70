/*
 * Replaces the top numeric item on the reader's stack with an ArrayValue built from its value; a
 * null reader is ignored.
 */
using System;

internal sealed class SrkArgumentProcessor : NamedReference {
    internal override void Accept(DocumentReader3 a) {
        if (a == null) {
            return;
        }
        // An empty stack and a non-numeric top item raise the same exception. In the latter case
        // the item has already been popped.
        if (a.GetItemCount() < 1) {
            throw new System.Exception(ResourceStrings2.GetString(-923441811));
        }
        TypedValue b = a.PopItem();
        if (!((object)b is NumericValue2)) {
            throw new System.Exception(ResourceStrings2.GetString(-923441811));
        }
        a.PushItem(new ArrayValue(((NumericValue2)(object)b).GetValue()));
    }
}
