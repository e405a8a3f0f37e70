/*
 * Supplies a new IFC2X3 asset entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class AssetFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcAsset2X3(); }
}
