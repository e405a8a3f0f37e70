/// <summary>
/// Value type holding a title, a description and a byte payload behind get and set methods; the
/// array reference is stored as given, not copied.
/// </summary>
internal struct ResourceInfo
{
    private string title;
    private string description;
    private byte[] payload;

    public string GetTitle() => title;
    public void SetTitle(string value) => title = value;
    public string GetDescription() => description;
    public void SetDescription(string value) => description = value;
    public byte[] GetPayload() => payload;
    public void SetPayload(byte[] value) => payload = value;
}
