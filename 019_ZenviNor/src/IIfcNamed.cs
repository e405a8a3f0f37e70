/// <summary>
/// Relatable IFC entity that exposes a global identifier string.
/// </summary>
interface IIfcNamed : IIfcRelatable, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    string GetGlobalId();
}
