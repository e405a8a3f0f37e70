/*
 * Supplies a new IFC4 transformer type entity for each GetEntity request.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TransformerTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcTransformerType4();
}
