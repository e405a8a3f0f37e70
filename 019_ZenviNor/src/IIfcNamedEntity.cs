/*
 * IFC entity that exposes a global id string and its items as an IfcCollection of IIfcSelect.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcNamedEntity : IIfcEntity, IDrawingEntity
{
    string GetGlobalId();
    IfcCollection<IIfcSelect> GetItems();
}
