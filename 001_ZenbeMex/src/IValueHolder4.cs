/// <summary>
/// Stores a CountedItem and returns a QueryPair, so its input and output types differ.
/// </summary>
internal interface IValueHolder4 {
    void SetValue(CountedItem item);
    QueryPair GetValue();
}
