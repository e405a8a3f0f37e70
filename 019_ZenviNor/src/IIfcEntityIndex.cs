/*
 * IFC profile entity that exposes a collection of profile definitions.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcEntityIndex: IProfileDefinition, IIfcEntity, IDrawingEntity
{
    IfcCollection<IProfileDefinition> GetProfiles();
}
