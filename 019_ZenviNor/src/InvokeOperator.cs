/*
 * Pops three values; the deepest is the target. If the target implements IVectorMath, pushes its
 * __n89ab1ecc95e8ffed6a63b829 result for the middle and top values; otherwise throws after all
 * three pops. A null reader is ignored.
 */
using System;

internal sealed class InvokeOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        TypedValue last = reader.PopItem();
        TypedValue middle = reader.PopItem();
        TypedValue target = reader.PopItem();

        if (target is IVectorMath)
        {
            reader.PushItem(((IVectorMath)target).__n89ab1ecc95e8ffed6a63b829(middle, last));
            return;
        }

        throw new Exception(ResourceStrings2.GetString(-923435455));
    }
}
