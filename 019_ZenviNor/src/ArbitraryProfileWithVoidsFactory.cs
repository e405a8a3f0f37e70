/*
 * Hands out a new IFC4X3 arbitrary-profile-with-voids entity each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ArbitraryProfileWithVoidsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcArbitraryProfileDefWithVoids4X3();
    }
}
