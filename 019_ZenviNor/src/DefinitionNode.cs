/// <summary>
/// Holds a definition value and an integer index as plain state. The setters store their arguments
/// unchecked, and the index starts at zero.
/// </summary>
internal sealed class DefinitionNode : Element5
{
    private DefinitionValue value;
    private int index;
    public DefinitionValue GetValue()
    {
        return value;
    }

    public void SetValue(DefinitionValue newValue)
    {
        value = newValue;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int newIndex)
    {
        index = newIndex;
    }
}
