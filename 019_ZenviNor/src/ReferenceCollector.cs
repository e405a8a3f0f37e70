/// <summary>
/// Expands an array value on the reader's stack. It pops the array, pushes its elements in order,
/// then pushes the array back on top. A null reader is ignored; a non-array or a null element list
/// throws.
/// </summary>
internal sealed class ReferenceCollector : NamedReference
{
    // Virtual methods
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;
        ArrayValue array = reader.PopItem() as ArrayValue;
        if (array == null)
            throw new System.Exception(ResourceStrings2.GetString(-923442407));
        TypedValue[] items = array.GetArray();
        if (items == null)
            throw new System.Exception(ResourceStrings2.GetString(-923442407));
        // For an array [a, b] the stack ends as a, b, array, with the array on top.
        foreach (TypedValue item in items)
        {
            reader.PushItem(item);
        }
        reader.PushItem(array);
    }
}
