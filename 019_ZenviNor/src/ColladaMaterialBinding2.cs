/*
 * Stores a Matrix4 payload and a BindMaterial element through plain getter and setter pairs that
 * do no checks, and supplies a ColladaPolygonReader as the handler for this element.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaMaterialBinding2 : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
    private Matrix4 content;
    private ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial bindMaterial;
    [System.Runtime.CompilerServices.SpecialName]
    public Matrix4 GetContent()
    {
        return this.content;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetContent(Matrix4 value)
    {
        this.content = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial GetBindMaterial()
    {
        return this.bindMaterial;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBindMaterial(ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial value)
    {
        this.bindMaterial = value;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        // Each call creates a new reader; none is cached on the instance.
        return new ColladaPolygonReader();
    }
}
