/*
 * Creates a new IFC2X3 beam type entity on every GetEntity call, typed as IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class BeamTypeEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcBeamType2X3();
    }
}
