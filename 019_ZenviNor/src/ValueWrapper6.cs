/// <summary>
/// Wraps a graphic group as content, returns it unchanged as an object, and always reports the
/// GraphicGroup kind.
/// </summary>
[System.Serializable]
internal sealed class ValueWrapper6 : ContentBase
{
    private GraphicGroup group;

    public ValueWrapper6(GraphicGroup group)
    {
        this.group = group;
    }

    public override object GetContent()
    {
        return group;
    }

    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.GraphicGroup;
    }
}
