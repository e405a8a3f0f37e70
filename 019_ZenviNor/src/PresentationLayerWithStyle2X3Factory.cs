/*
 * Provides a new IfcPresentationLayerWithStyle2X3 entity object each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PresentationLayerWithStyle2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPresentationLayerWithStyle2X3();
    }
}
