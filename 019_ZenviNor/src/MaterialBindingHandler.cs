/*
 * Holds a Matrix4 payload and a BindMaterial behind plain get/set pairs, and creates a fresh
 * ColladaPolylistBuilder as its handler on every CreateHandler call.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class MaterialBindingHandler : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
    private Matrix4 content;
    private BindMaterial bindMaterial;

    public Matrix4 GetContent()
    {
        return content;
    }

    public void SetContent(Matrix4 value)
    {
        content = value;
    }

    public BindMaterial GetBindMaterial()
    {
        return bindMaterial;
    }

    public void SetBindMaterial(BindMaterial value)
    {
        bindMaterial = value;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        return new ColladaPolylistBuilder();
    }
}
