/// <summary>
/// Wraps a GraphicGroup that is fixed at construction, returns it as the content and always reports
/// ValueKind8.None as metadata.
/// </summary>
[System.Serializable]
internal sealed class ObjectWrapper3 : ContentBase
{
    readonly GraphicGroup content;
    public ObjectWrapper3(GraphicGroup group)
    {
        content = group;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetContent()
    {
        return content;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind8 GetMetadata()
    {
        return ValueKind8.None;
    }
}
