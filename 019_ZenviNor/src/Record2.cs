/*
 * Holds a name and a byte array fixed at construction. The private setters are called only from
 * the constructor, and GetData returns the same array reference that was stored.
 */
#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class Record2
{
    private string rules;
    private byte[] methodBytes;

    #region Constructors

    public Record2(string name, byte[] data)
    {
        SetName(name);
        SetData(data);
    }
    #endregion

    #region Methods

    public string GetName()
    {
        return rules;
    }

    private void SetName(string rule)
    {
        rules = rule;
    }

    public byte[] GetData()
    {
        return methodBytes;
    }

    private void SetData(byte[] methodBytes)
    {
        this.methodBytes = methodBytes;
    }
    #endregion
}
