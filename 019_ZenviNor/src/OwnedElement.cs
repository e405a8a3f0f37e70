/// <summary>
/// Holds a Matrix4 payload through SpecialName-marked accessors, and hands out a new
/// ColladaNodeVisitor each time a handler is requested.
/// </summary>
internal sealed class OwnedElement : ElementHolder, IPayloadHolder
{
    private Matrix4 content;

    [System.Runtime.CompilerServices.SpecialName]
    public Matrix4 GetContent()
    {
        return content;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetContent(Matrix4 a)
    {
        content = a;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        return new ColladaNodeVisitor();
    }
}
