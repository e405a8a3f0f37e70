/*
 * Creates a new IfcSurfaceStyleWithTextures4 entity each time the entity provider is asked for
 * one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable enable

internal sealed class SurfaceStyleWithTexturesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcSurfaceStyleWithTextures4();
}
