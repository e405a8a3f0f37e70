/// <summary>
/// Describes a table-like container that can be cloned, copied from another table, sized by
/// capacity, nested through GetRow, appended to, inserted into, transposed and serialized. GetValue
/// takes one index, while SetValue takes two indices plus the value.
/// </summary>
internal interface IDataTable
{
    int GetCount();
    IDataTable Clone();
    void CopyFrom(IDataTable p0);
    int GetCapacity();
    void SetCapacity(int p0);
    void Clear();
    bool IsEmpty();
    int GetDepth();
    string GetLabel();
    int GetRowCount();
    int GetColumnCount();
    IDataTable GetRow(int p0);
    void Append(IDataTable p0);
    void Insert(int p0, IDataTable p1);
    object GetValue(int p0);
    void SetValue(int p0, int p1, object p2);
    int GetIndex();
    void RemoveAt(int p0);
    int GetOffset();
    void Resize(int p0);
    IDataTable Transpose();
    string Serialize();
    new string ToString();
}
