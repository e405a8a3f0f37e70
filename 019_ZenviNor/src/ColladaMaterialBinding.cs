/*
 * Holds a Matrix4 payload and a BindMaterial for a COLLADA element, both as plain get/set fields.
 * It supplies a TristripsConverter as the reader for this element.
 */
using ZenviNor.FileFormats.Collada;
using ZenviNor.FileFormats.Collada.ColladaDom;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.FileFormats.Collada.FileParser.Elements.GeometriesElement;

internal sealed class ColladaMaterialBinding : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
    private Matrix4 content;
    private BindMaterial bindMaterial;


    public Matrix4
    GetContent()
    {
        var self = this;
        return self.content;
    }


    public void
    SetContent(Matrix4 value)
    {
        content = value;
    }


    public BindMaterial
    GetBindMaterial()
    {
        var self = this;
        return self.bindMaterial;
    }


    public void
    SetBindMaterial(BindMaterial value)
    {
        bindMaterial = value;
    }


    internal override ColladaReaderBase CreateHandler()
    {
        // A new handler is created on every call; none is cached.
        return new TristripsConverter();
    }
}
