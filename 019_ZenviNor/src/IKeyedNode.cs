/// <summary>
/// Exposes one string value that GetValue35 reads and SetValue11 writes.
/// </summary>
internal interface IKeyedNode
{
    string GetValue35();
    void SetValue11(string value);
}
