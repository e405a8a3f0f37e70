/*
 * Pops three operands, the first popped becoming the second argument, and connects the first two
 * through the third, which must be an IConnector.
 */
using System;

internal sealed class InvokeOperation : NamedReference
{
    internal override void Accept(DocumentReader3 a)
    {
        if (a == null)
            return;
        TypedValue second = a.PopItem();
        TypedValue first = a.PopItem();
        TypedValue target = a.PopItem();
        if (!(target is IConnector connector))
            throw new System.Exception(ResourceStrings2.GetString(-923437968));
        connector.Connect(first, second);
    }
}
