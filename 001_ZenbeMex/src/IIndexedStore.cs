/// <summary>
/// Gets and sets LayoutMetrics4 values by integer index.
/// </summary>
internal interface IIndexedStore
{
    LayoutMetrics4 GetAt(int index);

    void SetAt(int index, LayoutMetrics4 value);
}
