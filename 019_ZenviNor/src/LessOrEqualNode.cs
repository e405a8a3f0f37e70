/// <summary>
/// Pops two values and pushes whether the value pushed earlier is less than or equal to the value
/// pushed later; it does nothing when the reader is null.
/// </summary>
internal sealed class LessOrEqualNode : NamedReference
{
    internal override void Accept(DocumentReader3 a)
    {
        if (a == null)
            return;
        if (a.GetItemCount() < 2)
            throw new System.Exception(ResourceStrings2.GetString(-923438346));

        TypedValue num1 = a.PopItem();
        TypedValue num2 = a.PopItem();
        a.PushItem(new BooleanValue(num2 <= num1));
    }
}
