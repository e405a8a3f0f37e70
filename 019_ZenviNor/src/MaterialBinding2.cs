/*
 * Holds a Matrix4 and a BindMaterial, each stored and returned as given through the holder
 * interfaces. CreateHandler returns a new LinestripsConverter on every call, so handlers are never
 * shared between calls.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class MaterialBinding2 : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
    private Matrix4 content;
    private BindMaterial bindMaterial;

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
    public BindMaterial GetBindMaterial()
    {
        return this.bindMaterial;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBindMaterial(BindMaterial value)
    {
        this.bindMaterial = value;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        return new LinestripsConverter();
    }
}
