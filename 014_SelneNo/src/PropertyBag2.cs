/// <summary>
/// Holds a name, an owner ObjectProperties and a nullable index, each through a plain getter/setter
/// pair with no checks; the index starts as null.
/// </summary>
internal sealed class PropertyBag2 : ElementContainer
{
    #region Fields

    private string name;
    private ObjectProperties owner;
    private int? index;

    #endregion
    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public ObjectProperties GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(ObjectProperties value)
    {
        this.owner = value;
    }

    public int? GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int? value)
    {
        this.index = value;
    }
}
