/// <summary>
/// Stream-like container with a length, a current value, Flush and Close. Skip and Seek overloads
/// address data either by a byte count or by an object together with a field name and an optional
/// sub-field name.
/// </summary>
internal interface IDataContainer
{
    long GetLength();
    object GetValue();
    void Skip();
    void Skip(int numBytes);
    void Flush();
    void Close();
    void Skip(object obj, string field);
    void Skip(object obj, string field, string subField);
    void Seek(object obj, string field);
    void Seek(object obj, string field, string subField);
}
