/*
 * Moves the arguments of the reader's pending call off its item stack and into the call. It fails
 * when the reader holds fewer items than the call expects.
 */
using System;

internal sealed class ItemArrayReader : NamedReference {
    internal override void Accept(DocumentReader3 a) {
        if (a == null || a.GetCurrentContext() == null || a.GetCurrentContext().GetPendingCall() == null)
            return;
        int num = a.GetCurrentContext().GetPendingCall().GetArgumentCount();
        if (a.GetItemCount() < num)
            throw new Exception(ResourceStrings2.GetString(-923432796));
        TypedValue[] values = new TypedValue[num];
        // The first item popped lands in the last slot.
        for (int index = num - 1; index >= 0; --index)
            values[index] = a.PopItem();
        a.GetCurrentContext().GetPendingCall().SetArguments(values);
    }
}
