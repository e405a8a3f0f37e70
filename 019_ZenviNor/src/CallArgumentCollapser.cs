/// <summary>
/// Acts on the reader's item stack. It pops an array whose transform holds a count, then pops that
/// many items and pushes them back wrapped in one new array.
/// </summary>
internal sealed class CallArgumentCollapser : NamedReference {
    internal override void Accept(DocumentReader3 reader) {
        if (reader == null) {
            return;
        }
        // All three failures use the same message: the top item is not an array, its transform is
        // not numeric, or the stack holds fewer items than the count.
        ArrayValue countArray = reader.PopItem() as ArrayValue;
        if (countArray == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923441886));
        }
        NumericValue2 countValue = countArray.GetTransform() as NumericValue2;
        if (countValue == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923441886));
        }
        int count = countValue.GetValue();
        if (reader.GetItemCount() < count) {
            throw new System.Exception(ResourceStrings2.GetString(-923441886));
        }
        TypedValue[] items = new TypedValue[count];
        // The loop fills the array from the end, so the original push order is kept. For example,
        // if a, b, c were pushed and the count is 3, c lands at index 2 and a at index 0. A count
        // of 0 pushes an empty array.
        for (int i = 1; i <= count; i++) {
            items[count - i] = reader.PopItem();
        }
        reader.PushItem(new ArrayValue(items));
    }
}
