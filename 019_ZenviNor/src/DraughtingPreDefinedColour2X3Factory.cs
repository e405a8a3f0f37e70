/*
 * Creates a fresh IfcDraughtingPreDefinedColour2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DraughtingPreDefinedColour2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDraughtingPreDefinedColour2X3();
    }
}
