/// <summary>
/// Array-like variant container with length, capacity, rank, stride and offset. It supports
/// cloning, copying, slicing, appending, inserting, reversing, and item access by index or by row
/// and column.
/// </summary>
internal interface IVariantArray
{
    int GetLength();
    IVariantArray Clone();
    void CopyFrom(IVariantArray source);
    int GetCapacity();
    void SetCapacity(int capacity);
    void Clear();
    bool IsEmpty();
    int GetRank();
    string GetKey();
    int GetStart();
    int GetEnd();
    IVariantArray Slice(int start);
    void Append(IVariantArray other);
    void Insert(int index, IVariantArray other);
    object GetItem(int index);
    void SetItem(int row, int column, object value);
    int GetStride();
    void SetStride(int stride);
    int GetOffset();
    void SetOffset(int offset);
    IVariantArray Reverse();
    string GetDescription();
    /// <summary>
    /// Redeclares ToString, which every object already has, so any implementing class meets this
    /// member through its inherited or overridden ToString.
    /// </summary>
    string ToString();
}
