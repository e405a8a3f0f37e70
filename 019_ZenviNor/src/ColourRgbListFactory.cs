/*
 * Supplies a new IfcColourRgbList4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ColourRgbListFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcColourRgbList4();
    }
}
