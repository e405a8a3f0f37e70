/// <summary>
/// A cloneable node carrying an object value with start and end indices, and a fixed display name
/// from the string table.
/// </summary>
internal sealed class ValueNode : CloneableNode
{ private object value; 
    private int startIndex; 
    private int endIndex; 
    public ValueNode()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return StringTable.GetString(1522693532);
    }
    public object GetValue()
    {
        return this.value;
    }
    public void SetValue(object value)
    {
        this.value = value;
    }
    public int GetStartIndex()
    {
        return this.startIndex;
    }
    public void SetStartIndex(int value)
    {
        this.startIndex = value;
    }
    public int GetEndIndex()
    {
        return this.endIndex;
    }
    public void SetEndIndex(int value)
    {
        this.endIndex = value;
    }
    public override CloneableNode CloneShallow()
    {
        // The clone gets the same value reference rather than a copy of the value, plus the name
        // and both indices.
        var clone = new ValueNode();
        clone.SetName(this.GetName());
        clone.SetValue(this.GetValue());
        clone.SetStartIndex(this.GetStartIndex());
        clone.SetEndIndex(this.GetEndIndex());
        return clone;
    } }
