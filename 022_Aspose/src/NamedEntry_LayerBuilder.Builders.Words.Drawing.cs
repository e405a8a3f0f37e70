/// <summary>
/// Mutable holder of a name, label, index and EncryptionMethod owner, exposed through get and set
/// method pairs. The constructor fills name from signature, label from key and index from length,
/// so the parameter names do not match the fields they fill.
/// </summary>
internal sealed class NamedEntry
{
    private EncryptionMethod owner;
    private int index;
    private string name;
    private string label;

    public NamedEntry(string signature, string key, int length, EncryptionMethod type)
    {
        name = signature;
        label = key;
        index = length;
        owner = type;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public EncryptionMethod GetOwner()
    {
        return owner;
    }

    public void SetOwner(EncryptionMethod value)
    {
        owner = value;
    }
}
