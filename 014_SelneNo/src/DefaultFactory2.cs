/*
 * Hands out a new ShapeElement2 on every GetTransformer call, so no instance is shared.
 */
using SelneNo.FileFormats.Photoshop;
using SelneNo.FileFormats.Photoshop.Blocks;
using SelneNo.FileFormats.Photoshop.Blocks.Resource;

[Tag]
internal sealed class DefaultFactory2 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new ShapeElement2();
    }
}
