/// <summary>
/// Pushes the stack's item count as a number without popping anything.
/// </summary>
internal sealed class CountOperator : NamedReference
{
    internal override void Accept(DocumentReader3 stream)
    {
        if (stream == null)
            return;

        stream.PushItem(new NumericValue2(stream.GetItemCount()));
    }
}
