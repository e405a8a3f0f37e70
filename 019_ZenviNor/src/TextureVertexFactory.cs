/*
 * Gives a new IFC2X3 texture vertex entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class TextureVertexFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTextureVertex2X3();
}
