/*
 * Every GetTransformer call returns a new VertexShapeDescriptor, never a shared one.
 */
using SelneNo.FileFormats.Dwg;

[TagAttribute]
internal sealed class ModelFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new VertexShapeDescriptor();
    }
}
