/// <summary>
/// Negates the value on top of a DocumentReader3 item stack: a NumericValue2 or DoubleValue is
/// popped and its negation pushed back. A null reader or an empty stack is left alone, and any
/// other value type throws.
/// </summary>
internal sealed class NegateOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader != null && reader.GetItemCount() >= 1)
        {
            TypedValue val = reader.PopItem();
            if (val is NumericValue2)
            {
                reader.PushItem(new NumericValue2(-((NumericValue2)val).GetValue()));
                return;
            }
            if (val is DoubleValue)
            {
                reader.PushItem(new DoubleValue(-((DoubleValue)val).Magnitude()));
                return;
            }
            // The item has already been popped, so the stack is one item shorter when this throws.
            throw new global::System.Exception(ResourceStrings2.GetString(-923438213));
        }
    }
}
